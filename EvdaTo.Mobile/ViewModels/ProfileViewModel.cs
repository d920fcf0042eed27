/*
 * Shows the signed-in user's name fields from the session and starts loading the user's groups
 * during construction. That load stores the groups on the session and makes the notification-group
 * button visible only when at least one group is a notification group. Sign-out is handed to the
 * authentication service.
 */
namespace EvdaTo.Mobile.ViewModels
{
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Xamarin.Forms;

    using EvdaTo.Mobile.Services;

    public class ProfileViewModel : BaseViewModel
    {
        private readonly IAuthenticationService authenticationService;
        private readonly IGroupService groupService;
        private readonly ISessionService sessionService;

        private bool isSelectNotificationGroupsButtonVisible;

        public ProfileViewModel()
        {
            sessionService = DependencyService.Get<ISessionService>();
            groupService = DependencyService.Get<IGroupService>();
            authenticationService = DependencyService.Get<IAuthenticationService>();

            Title = "Profile";

            // Copied once at construction and raised without change notification, so a later
            // change to CurrentUser does not show here. CurrentUser must be set before this view
            // model is built.
            FirstName = sessionService.CurrentUser.FirstName;
            LastName = sessionService.CurrentUser.LastName;
            Username = sessionService.CurrentUser.Username;

            // Execute starts the async load without awaiting it. The constructor returns before
            // the groups arrive, and the button's visibility updates later through its property
            // change.
            LoadGroupsCommand = new Command(async () => await ExecuteLoadGroupsCommandAsync());
            LoadGroupsCommand.Execute(null);

            SignOutCommand = new Command(async () =>
            {
                await authenticationService.LogoutAsync();
            });
        }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Username { get; set; }

        public bool IsSelectNotificationGroupsButtonVisible
        {
            get => isSelectNotificationGroupsButtonVisible;

            set
            {
                isSelectNotificationGroupsButtonVisible = value;

                OnPropertyChanged("IsSelectNotificationGroupsButtonVisible");
            }
        }

        public ICommand SignOutCommand { get; }

        public ICommand LoadGroupsCommand { get; }

        private async Task ExecuteLoadGroupsCommandAsync()
        {
            var groups = await groupService.GetGroupsAsync(true);

            // Cache the user's groups.
            sessionService.Groups = new System.Collections.ObjectModel.ObservableCollection<Lanvetix.Models.Group>(groups);

            var notificationGroups = groups.Where(g => g.IsNotificationGroup).ToList();

            // For example, three groups of which none is a notification group leave the button
            // hidden, while one such group shows it.
            IsSelectNotificationGroupsButtonVisible = notificationGroups.Count > 0;
        }
    }
}
