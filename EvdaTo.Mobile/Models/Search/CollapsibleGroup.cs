using System.Collections.ObjectModel;
using System.ComponentModel;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// A list group whose header collapses and expands it; the header's arrows follow the two flags.
    /// </summary>
    public class CollapsibleGroup<T> : ObservableCollection<T>
    {
        private bool isExpanded;
        private bool isCollapsed;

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
