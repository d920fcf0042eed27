using System.Collections.ObjectModel;
using System.ComponentModel;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// The results of one location hierarchy on the results page, shown as a collapsible group.
    /// </summary>
    public class EntitySearchResultsGroup : ObservableCollection<EntitySearchResult>
    {
        private bool isExpanded;
        private bool isCollapsed;

        public string LocationHierarchy { get; set; }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsExpanded)));
            }
        }

        public bool IsCollapsed
        {
            get => isCollapsed;
            set
            {
                isCollapsed = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsCollapsed)));
            }
        }
    }
}
