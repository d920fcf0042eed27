using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lanvetix.Models;
using EvdaTo.Mobile.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// View model for the item type picker ("Display"); Done sends EntityModelsSelected with the
    /// chosen item types.
    /// </summary>
    public class EntityModelSelectionViewModel : SelectableDataViewModel<EntityModel>
    {
        public EntityModelSelectionViewModel()
        {
            Title = "Display";
        }

        public ObservableCollection<SelectableData<EntityModel>> EntityModels
        {
            get => Items;
            set
            {
                Items = value;
                OnPropertyChanged();
            }
        }

        protected override void SendSelected(List<EntityModel> selected)
        {
            MessagingCenter.Send(this, MessagingCenterMessage.Search.EntityModelsSelected, selected);
        }
    }
}
