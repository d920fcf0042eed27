using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace EvdaTo.Mobile.Models
{
    /// <summary>
    /// One entry of a picker: the data, whether it is chosen, and the picker's tap command, which
    /// the entry's row binds with the entry as its parameter.
    /// </summary>
    public class SelectableData<T> : INotifyPropertyChanged
    {
        private bool isSelected;

        public SelectableData(T data, bool isSelected, ICommand selectableDataTappedCommand)
        {
            Data = data;
            this.isSelected = isSelected;
            SelectableDataTappedCommand = selectableDataTappedCommand;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Data { get; }

        public ICommand SelectableDataTappedCommand { get; }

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
