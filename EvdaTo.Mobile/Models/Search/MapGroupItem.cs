using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// One map in the map picker; IsSelected raises PropertyChanged so the row's colour follows it.
    /// </summary>
    public class MapGroupItem : INotifyPropertyChanged
    {
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string MapId { get; set; }

        public string MapName { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
