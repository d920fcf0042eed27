/*
 * Group picker built on SelectableDataViewModel<Group>. Groups exposes the base Items collection
 * under the name the page binds to. The chosen groups are broadcast through MessagingCenter with
 * this instance as sender, which lets listeners tell which picker answered.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lanvetix.Models;
using EvdaTo.Mobile.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// View model for the group picker; Done sends GroupsSelected with the chosen groups.
    /// </summary>
    public class GroupSelectionViewModel : SelectableDataViewModel<Group>
    {
        public GroupSelectionViewModel()
        {
            Title = "Groups";
        }

        public ObservableCollection<SelectableData<Group>> Groups
        {
            get => Items;
            set
            {
                Items = value;
                // Raised under the name Groups because the page binds to this alias of Items.
                OnPropertyChanged();
            }
        }

        protected override void SendSelected(List<Group> selected)
        {
            // SearchViewModel compares this sender with the picker it opened last and ignores the
            // message from any other.
            MessagingCenter.Send(this, MessagingCenterMessage.Search.GroupsSelected, selected);
        }
    }
}
