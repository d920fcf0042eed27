/*
 * Lets the user choose which notification groups they belong to. It lists only the session's
 * groups flagged IsNotificationGroup and pre-selects those already in the user's GroupIds. An ALL
 * switch and the individual switches update each other. Saving sends the user's full group list to
 * the server through userService and updates the session copy only on success.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Lanvetix.Models;

using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Services;

using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// View model for choosing which of the session's notification groups the user belongs to.
    /// </summary>
    public class NotificationGroupSelectionViewModel : BaseViewModel
    {
        private readonly ISessionService sessionService;
        private readonly IUserService userService;
        private readonly IToastService toastService;

        private bool isAllSelected;

        public NotificationGroupSelectionViewModel()
        {
            sessionService = DependencyService.Get<ISessionService>();
            userService = DependencyService.Get<IUserService>();
            toastService = DependencyService.Get<IToastService>();

            Title = "Notification Groups";

            // Tapping ALL flips it, and the IsAllSelected setter then passes the new value to
            // every row.
            AllTappedCommand = new Command(() => IsAllSelected = !IsAllSelected);
            // A row flips its own flag; the PropertyChanged hook below then works out ALL again.
            SelectableDataTappedCommand = new Command<SelectableData<Group>>(d => d.IsSelected = !d.IsSelected);
            SaveCommand = new Command(async () => await SaveAsync());
            CancelCommand = new Command(async () => await Navigation.PopModalAsync());

            // The user's current choice is the notification groups among their group ids.
            var groupIds = sessionService.CurrentUser.UserCustomer.GroupIds ?? new System.Collections.Generic.List<string>();
            // A null session Groups list is treated as empty.
            var notificationGroups = (sessionService.Groups ?? new ObservableCollection<Group>()).Where(g => g.IsNotificationGroup);
            NotificationGroups = new ObservableCollection<SelectableData<Group>>(notificationGroups.Select(g =>
                new SelectableData<Group>(g, groupIds.Contains(g.Id), SelectableDataTappedCommand)));
            // With no notification groups ALL starts off, because All() on an empty list would
            // return true. The value is written straight to the field, so the setter's loop does
            // not run during construction.
            isAllSelected = NotificationGroups.Count > 0 && NotificationGroups.All(d => d.IsSelected);

            // ALL follows the switches when they change one by one.
            foreach (var data in NotificationGroups)
            {
                // Goes through SetProperty without onChanged, so ALL updates without pushing
                // values back to the rows. For example, with three rows on, turning one off makes
                // ALL false while the other two stay on. Any property change on a row triggers
                // this check.
                data.PropertyChanged += (sender, e) => SetProperty(ref isAllSelected, NotificationGroups.All(d => d.IsSelected), nameof(IsAllSelected));
            }
        }

        public INavigation Navigation { get; set; }

        public ObservableCollection<SelectableData<Group>> NotificationGroups { get; }

        public bool IsAllSelected
        {
            get => isAllSelected;
            // When ALL changes, every row follows. Each row's change runs the check above again,
            // so ALL may flip during the loop, but it ends matching the rows once all of them have
            // followed.
            set => SetProperty(ref isAllSelected, value, onChanged: () =>
            {
                foreach (var data in NotificationGroups)
                {
                    data.IsSelected = value;
                }
            });
        }

        public ICommand AllTappedCommand { get; }
        public ICommand SelectableDataTappedCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }

        private async Task SaveAsync()
        {
            // The user's other groups are kept; only the notification groups follow the switches.
            var user = sessionService.CurrentUser;
            // Ids of every listed notification group, on or off. They are removed from the user's
            // list, and then the selected ones are added back. For example, user groups [a, n1]
            // with notification groups n1 and n2, and only n2 on, give [a, n2].
            var notificationGroupIds = NotificationGroups.Select(d => d.Data.Id).ToList();
            var groupIds = (user.UserCustomer.GroupIds ?? new System.Collections.Generic.List<string>())
                .Where(id => !notificationGroupIds.Contains(id))
                .Concat(NotificationGroups.Where(d => d.IsSelected).Select(d => d.Data.Id))
                .ToList();

            // On failure a toast is shown and the page stays open, so the user can try again or
            // cancel.
            if (!await userService.UpdateUserCustomerGroupsAsync(groupIds))
            {
                toastService.ShowLongMessage("Notification Groups", "Your notification groups could not be saved.", false);
                return;
            }

            user.UserCustomer.GroupIds = groupIds;
            await Navigation.PopModalAsync();
        }
    }
}
