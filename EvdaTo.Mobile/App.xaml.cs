/*
 * Sets the app's root page from the session and login state, and wires up app-wide services at
 * launch. The constructor subscribes to authentication and push-notification messages, and each
 * one replaces MainPage with the main page, the login page or the SAML login page. When no valid
 * session is found, it names the MonkeyCache barrel, registers the service implementations with
 * DependencyService and initializes the session before choosing the main page or the login page.
 * AppHasResumed runs at launch with a valid session and again on each resume, and starts
 * refreshing notifications, the SignalR hub and maps before clearing push notifications.
 */
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MonkeyCache.FileStore;
using Plugin.Settings;
using Xamarin.Forms;
using EvdaTo.Mobile.Data;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Models.Constants;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.Views;

namespace EvdaTo.Mobile
{
    public partial class App : Application
    {
        /// <summary>
        /// Static, so one theme value is shared across the app; nothing in this class assigns it.
        /// </summary>
        public static AppTheme AppTheme { get; set; }
        public const bool IsTestBuild = false;

        public App()
        {
            InitializeComponent();

            // Each handler replaces the whole root page instead of navigating, so the previous
            // page stack is dropped; a fresh login builds MainPage with false, while restored
            // sessions and notification taps pass true.
            MessagingCenter.Subscribe<AuthenticationService>(
                this,
                MessagingCenterMessage.Authentication.LoggedIn,
                (authenticationService) =>
                {
                    MainPage = new MainPage(false);
                });

            MessagingCenter.Subscribe<AuthenticationService>(
                this,
                MessagingCenterMessage.Authentication.LoggedOut,
                (authenticationService) =>
                {
                    MainPage = new LoginPage();
                });

            MessagingCenter.Subscribe<AuthenticationService>(
                this,
                MessagingCenterMessage.Authentication.LoginFailed,
                (authenticationService) =>
                {
                    MainPage = new LoginPage();
                });

            MessagingCenter.Subscribe<AuthenticationService>(
                this,
                MessagingCenterMessage.Authentication.ExternalLoginFailed,
                (authenticationService) =>
                {
                    MainPage = new LoginPage();
                });

            // External login and external logout both show SamlLoginPage, so one page serves both
            // flows.
            MessagingCenter.Subscribe<AuthenticationService>(
                this,
                MessagingCenterMessage.Authentication.ShowExternalLoginForm,
                (authenticationService) =>
                {
                    MainPage = new SamlLoginPage();
                });

            MessagingCenter.Subscribe<AuthenticationService>(
                this,
                MessagingCenterMessage.Authentication.ShowExternalLogoutForm,
                (authenticationService) =>
                {
                    MainPage = new SamlLoginPage();
                });

            MessagingCenter.Subscribe<IPushNotificationService>(
                this,
                MessagingCenterMessage.PushNotification.Tapped,
                (pushNotificationService) =>
                {
                    MainPage = new MainPage(true);
                });

            // Before the registrations below, this Get can return null, and the != true check
            // treats that the same as an invalid session.
            ISessionService sessionService = DependencyService.Get<ISessionService>();

            if (sessionService?.IsSessionValid() != true)
            {
                // Set before any service is resolved, because MonkeyCache's Barrel needs an
                // application id to place its file store.
                Barrel.ApplicationId = "EvdaTo";

                if (Debugger.IsAttached)
                {
                    foreach (string resourceName in typeof(App).GetTypeInfo().Assembly.GetManifestResourceNames())
                        Debug.WriteLine($"Embedded Resource: {resourceName}");
                }

                // The services are registered only on this branch; the else branch runs only when
                // ISessionService already resolves.
                DependencyService.Register<IAuthenticationService, AuthenticationService>();
                DependencyService.Register<IBinaryService, BinaryService>();
                DependencyService.Register<IConnectivityService, ConnectivityService>();
                DependencyService.Register<IDataService, DataService>();
                DependencyService.Register<IDbClient, DbClient>();
                DependencyService.Register<IEntityModelService, EntityModelService>();
                DependencyService.Register<IGroupService, GroupService>();
                DependencyService.Register<ILocationHierarchyService, LocationHierarchyService>();
                DependencyService.Register<ILocationService, LocationService>();
                DependencyService.Register<IMapService, MapService>();
                DependencyService.Register<INotificationService, NotificationService>();
                DependencyService.Register<ISearchService, SearchService>();
                DependencyService.Register<ISessionService, SessionService>();
                DependencyService.Register<ISignalRService, SignalRService>();
                DependencyService.Register<IUserService, UserService>();

                // A service that resolved earlier but had an invalid session is reused; otherwise
                // the one just registered is resolved.
                if (sessionService == null)
                    sessionService = DependencyService.Get<ISessionService>();
                // Passing destroyExistingSession: false lets a stored session be restored, so the
                // check below can skip the login page.
                sessionService.Initialize(destroyExistingSession: false);

                if (sessionService.IsSessionValid())
                {
                    // Runs before MainPage is assigned; AppHasResumed also returns early by itself
                    // if the session is invalid.
                    AppHasResumed();
                    MainPage = new MainPage(true);
                    return;
                }

                MainPage = new LoginPage();
            }
            else
            {
                AppHasResumed();
                MainPage = new MainPage(true);
            }
        }

        /// <summary>
        /// Does nothing without a valid session, so resuming on the login page starts no network
        /// work; the notification, hub and map calls are started but not awaited, so this returns
        /// before they finish.
        /// </summary>
        private void AppHasResumed()
        {
            ISessionService sessionService = DependencyService.Get<ISessionService>();

            if (sessionService?.IsSessionValid() != true)
                return;

            INotificationService notificationService = DependencyService.Get<INotificationService>();
            notificationService.GetOpenNotificationsAsync(true);

            // Sign-in connects the hub; a restored session (or one whose hub dropped while away)
            // is connected here. A failure is only logged, so no unobserved task signs the user out.
            ISignalRService signalRService = DependencyService.Get<ISignalRService>();
            signalRService.ConnectAsync().ContinueWith(t => Debug.WriteLine($"Hub connect: {t.Exception?.GetBaseException().Message}"),
                TaskContinuationOptions.OnlyOnFaulted);

            // Sign-in loads the session's maps; a restored session loads them here, so "View on
            // Map" is offered for it too.
            DependencyService.Get<IMapService>().GetMapsAsync().ContinueWith(t => Debug.WriteLine($"Maps: {t.Exception?.GetBaseException().Message}"),
                TaskContinuationOptions.OnlyOnFaulted);

            IPushNotificationService pushNotificationService = DependencyService.Get<IPushNotificationService>();
            // Pending push notifications are cancelled on each resume that has a valid session;
            // OnStart also cancels them on every start.
            pushNotificationService.CancelAllPushNotifications();
        }

        protected override void OnResume()
        {
            // OnResume does not fire on first launch, which is why the constructor calls
            // AppHasResumed itself.
            AppHasResumed();

            base.OnResume();
        }

        /// <summary>
        /// Starts App Center analytics and crash reporting with a separate key for each platform on
        /// every launch.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
            AppCenter.Start(
                "ios=<ios-app-secret>;" +
                "android=<android-app-secret>;",
                typeof(Analytics), typeof(Crashes));

            IPushNotificationService pushNotificationService = DependencyService.Get<IPushNotificationService>();
            // The null-conditional call lets startup go on when no push notification service
            // resolves.
            pushNotificationService?.CancelAllPushNotifications();
        }
    }
}
