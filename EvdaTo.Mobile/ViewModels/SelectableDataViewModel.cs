using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EvdaTo.Mobile.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// Base of the item type and group pickers: the opener fills the entries, ALL selects or
    /// clears every one, a tap toggles one, and Done closes the picker and hands the choice back.
    /// </summary>
    public abstract class SelectableDataViewModel<T> : BaseViewModel
    {
        private ObservableCollection<SelectableData<T>> items = new ObservableCollection<SelectableData<T>>();
        private bool isAllSelected;
        private bool isSettingAll;

        public INavigation Navigation { get; set; }

        public ICommand AllTappedCommand => new Command(() => IsAllSelected = !IsAllSelected);

        public ICommand SelectableDataTappedCommand => new Command<SelectableData<T>>(e => e.IsSelected = !e.IsSelected);

        public ICommand DoneCommand => new Command(async () => await OnDoneTappedAsync());

        /// <summary>
        /// Setting it selects or clears every entry; it follows the entries when they change one
        /// by one.
        /// </summary>
        public bool IsAllSelected
        {
            get => isAllSelected;
            set
            {
                if (!SetProperty(ref isAllSelected, value)) return;

                isSettingAll = true;
                foreach (var item in items)
                {
                    item.IsSelected = value;
                }

                isSettingAll = false;
            }
        }

        protected ObservableCollection<SelectableData<T>> Items
        {
            get => items;
            set
            {
                items = value;
                foreach (var item in items)
                {
                    item.PropertyChanged += (sender, e) => UpdateIsAllSelected();
                }

                UpdateIsAllSelected();
            }
        }

        /// <summary>
        /// Sends the chosen entries; each picker sends its own message as its own type, which is
        /// what the subscribers match.
        /// </summary>
        protected abstract void SendSelected(List<T> selected);

        private void UpdateIsAllSelected()
        {
            if (isSettingAll) return;

            isAllSelected = items.Count > 0 && items.All(e => e.IsSelected);
            OnPropertyChanged(nameof(IsAllSelected));
        }

        private async Task OnDoneTappedAsync()
        {
            await Navigation.PopModalAsync();
            SendSelected(items.Where(e => e.IsSelected).Select(e => e.Data).ToList());
        }
    }
}
