using System.Collections.ObjectModel;
using System.ComponentModel;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// The maps of one location hierarchy in the map picker, shown as a collapsible group.
    /// </summary>
    public class MapsGroup : ObservableCollection<MapGroupItem>
    {
        private bool isExpanded;
        private bool isCollapsed;

        public string LocationHierarchyName { get; set; }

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
