/*
 * Hosts a split layout with a menu page as master and a detail navigation page, which
 * NavigateFromMenu swaps by menu id. Each menu destination is built once and reused from a
 * dictionary. The logout entry only calls the authentication service and caches nothing.
 * Notifications pushed by the SignalR service are shown as toasts from construction until the page
 * is detached from its parent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Services;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        private readonly IAuthenticationService authenticationService;
        private readonly ISignalRService signalRService;
        private readonly IToastService toastService;

        /// <summary>
        /// Detail pages keyed by menu id, filled lazily by NavigateFromMenu. Reusing the same
        /// NavigationPage instance keeps its navigation stack across menu switches.
        /// </summary>
        private readonly Dictionary<int, NavigationPage> menuPages = new Dictionary<int, NavigationPage>();

        public MainPage(bool isResumingSession)
        {
            InitializeComponent();

            MasterBehavior = MasterBehavior.SplitOnLandscape;
            Master = new MenuPage(isResumingSession);

            authenticationService = DependencyService.Get<IAuthenticationService>();
            toastService = DependencyService.Get<IToastService>();
            signalRService = DependencyService.Get<ISignalRService>();

            signalRService.NewNotificationReceived += SignalRServiceOnNewNotificationReceived;

            // A resumed session opens on notifications. This page is not stored in menuPages, so
            // picking Notifications later builds a separate instance.
            if (isResumingSession)
            {
                Detail = new NavigationPage(new NotificationsPage());
            }
        }

        public async Task NavigateFromMenu(int id)
        {
            if (!this.menuPages.ContainsKey(id))
            {
                switch (id)
                {
                    case (int) PageType.Search:
                        this.menuPages.Add(id, new NavigationPage(new SearchPage()));
                        break;
                    case (int) PageType.MapSearch:
                        this.menuPages.Add(id, new NavigationPage(new MapSearchPage()));
                        break;
                    case (int) PageType.Notifications:
                        this.menuPages.Add(id, new NavigationPage(new NotificationsPage()));
                        break;
                    case (int) PageType.Profile:
                        this.menuPages.Add(id, new NavigationPage(new ProfilePage()));
                        break;
                    case (int) PageType.About:
                        this.menuPages.Add(id, new NavigationPage(new AboutPage()));
                        break;
                    // Login means sign out: nothing is cached, and the method returns before
                    // touching Detail or closing the menu.
                    case (int) PageType.Login:
                        await this.authenticationService.LogoutAsync();
                        return;
                }
            }

            var newPage = this.menuPages[id];

            NavigationPage.SetBackButtonTitle(newPage, "Back");

            // Assigning the page that is already shown is skipped.
            if (newPage != null && Detail != newPage)
            {
                Detail = newPage;
            }


            // The detail is swapped first and the menu closed after. On Android the menu closes
            // 100 ms after the swap; on other platforms it closes at once.
            if (Device.RuntimePlatform == Device.Android)
            {
                await Task.Delay(100);
            }

            IsPresented = false;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Replaced as the app's main page (signed out, or a tapped push made a new one): it
            // stops listening, so each notification is toasted once.
            if (Parent == null)
            {
                signalRService.NewNotificationReceived -= SignalRServiceOnNewNotificationReceived;
            }
        }

        private void SignalRServiceOnNewNotificationReceived(object sender, Lanvetix.Models.Notification e)
        {
            // Runs once per event while subscribed. Only the notification's message is shown,
            // under a fixed title.
            this.toastService.ShowLongMessage("New Notification", e.Message, true);
        }
    }
}
