/*
 * Drives the mobile app end to end against a test server, covering start-up, password and
 * external-provider sign-in, sign-out, the flyout menu, the profile and its notification groups,
 * the about page, the theme and crash reporting. Each test builds its own AppHarness, launches it,
 * usually signs in, then taps and enters text by visible label and waits for pages before
 * asserting. Server-side effects are read straight from the server's Store, and client-side state
 * from app.Session and the static Phone simulator. Bindable properties and view models are read or
 * changed inside app.Run.
 */
using Android;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.ViewModels;
using EvdaTo.Mobile.Views;
using EvdaTo.Server;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Tests
{
    /// <summary>Issue 5: start, sign-in and sessions, menu, profile, about, theme (through MainActivity).</summary>
    public class SessionTests
    {
        /// <summary>
        /// Exact message expected both for a refused sign-in and for a blank username or password,
        /// so tests can compare it without caring which case produced it.
        /// </summary>
        const string Incorrect = "The username or password you entered is incorrect";

        /// <summary>
        /// Resolves the server's Store from the test server's service provider, so tests can read
        /// and alter server data directly instead of going through the API.
        /// </summary>
        static Store StoreOf(AppHarness app) => app.Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// Sorts the user's group ids and joins them with commas, so assertions compare one stable
        /// string whatever the stored order; Single fails the test if the username is missing or
        /// appears under more than one customer.
        /// </summary>
        static string UserGroupIds(AppHarness app, string username) => string.Join(",",
            StoreOf(app).Data.Customers.SelectMany(c => c.Users).Single(u => u.Username == username).UserCustomer.GroupIds.OrderBy(id => id));

        /// <summary>The user fills in the provider's form shown in the WebView; the browser then follows
        /// the redirect, which the WebView reports as a navigation.</summary>
        static void SubmitProviderForm(AppHarness app, string path, Dictionary<string, string> form)
        {
            // Single fails the test unless the provider login page holds exactly one WebView.
            var webView = app.FindAll<WebView>(within: app.WaitFor<SamlLoginPage>()).Single();
            var shown = app.Run(() => ((UrlWebViewSource)webView.Source).Url);
            // Confirms the WebView was pointed at the expected provider path on the test server
            // before the form is posted by hand.
            Assert.StartsWith(app.ServerUrl + path, shown);
            // Redirects are turned off so the callback in the Location header can be read rather
            // than followed.
            using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            var response = http.PostAsync(app.ServerUrl + path, new FormUrlEncodedContent(form)).Result;
            var callback = response.Headers.Location.OriginalString;
            // Hands that callback to the WebView as a new-page navigation, as a browser would
            // after the redirect, so the page's navigating handler sees it.
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = callback }, callback);
            app.Run(() => ((IWebViewController)webView).SendNavigating(navigating));
            // The browser does not follow the app's own scheme.
            Assert.True(navigating.Cancel);
        }

        /// <summary>
        /// Entering a company code and tapping Sign In is expected to open the provider page, whose
        /// form is then posted with the same code and the given credentials.
        /// </summary>
        static void SignInExternally(AppHarness app, string username, string password)
        {
            app.Enter("Company Code", "LAKE");
            app.Tap("Sign In");
            SubmitProviderForm(app, "/provider/login", new() { ["companyCode"] = "LAKE", ["username"] = username, ["password"] = password });
        }

        /// <summary>
        /// Checks every part of a sign-out: the login page on screen, token and user cleared on the
        /// client, the old session gone from the server, and the notification hub disconnected.
        /// </summary>
        static void AssertSignedOut(AppHarness app, string oldToken)
        {
            // The condition requires the phone's top screen to be the LoginPage itself, not just a
            // login page somewhere in the stack.
            app.WaitFor<LoginPage>(() => Phone.Screen is LoginPage);
            Assert.Null(app.Session.AuthenticationToken);
            Assert.Null(app.Session.CurrentUser);
            Assert.Null(StoreOf(app).FindSession(oldToken));
            Assert.Equal("Disconnected", DependencyService.Get<ISignalRService>().ConnectionState);
        }

        #region Jobs

        [Fact]
        public void Start_ShowsLogin_StoredSessionOpensNotifications_RefusedTokenShowsLogin()
        {
            using var app = new AppHarness();
            app.Launch();
            app.WaitFor<LoginPage>();
            // Signing in stores a token in the session, which the restart below reuses.
            app.SignIn("jjones", "Nurse#2026", "NORTH");

            // With a stored session the app is expected to skip login and open Notifications, with
            // only that menu item selected.
            app.Restart();
            app.WaitFor<NotificationsPage>();
            var menu = app.Run(() => (MenuViewModel)((MainPage)Phone.Screen).Flyout.BindingContext);
            Assert.Equal(new[] { PageType.Notifications }, app.Run(() => menu.MenuItems.Where(i => i.IsSelected).Select(i => i.Id).ToArray()));

            // A token the server does not know is expected to be cleared on restart, sending the
            // app back to login.
            app.Session.AuthenticationToken = "refused-token";
            app.Restart();
            app.WaitFor<LoginPage>();
            Assert.Null(app.Session.AuthenticationToken);
        }

        [Fact]
        public void SignIn_WithPassword_OpensProfile_WrongPasswordAndBlankFieldsShowMessage()
        {
            using var app = new AppHarness();
            app.Launch();
            // Kept so Message can be read and reset to null between attempts, so each assert sees
            // a freshly set message.
            var login = (LoginViewModel)app.Page.BindingContext;

            // Blank username, then blank password, without a company code: the message and no
            // server call (one would fail to connect here, with another message).
            app.Session.BaseApiUrl = "http://127.0.0.1:9/api/v2/";
            app.Enter("Password", "Nurse#2026");
            app.Tap("Sign In");
            Assert.Equal(Incorrect, login.Message);
            app.Run(() => login.Message = null);
            app.Enter("Username", "jjones");
            app.Enter("Password", " ");
            app.Tap("Sign In");
            Assert.Equal(Incorrect, login.Message);

            // Targets the test server again after the unreachable address above, so the wrong
            // password really reaches the server.
            app.PointAtServer();
            app.Run(() => login.Message = null);
            app.Enter("Password", "wrong");
            app.Tap("Sign In");
            // The refused attempt completes asynchronously, so the test waits for the label
            // instead of reading Message at once.
            app.WaitUntil(() => app.Find<Label>(Incorrect) != null, "the wrong-password message");
            Assert.Null(app.Session.AuthenticationToken);

            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.WaitFor<ProfilePage>();
            Assert.NotNull(app.Find<Label>("jjones"));
            // The new token must match a session the server has recorded.
            Assert.NotNull(StoreOf(app).FindSession(app.Session.AuthenticationToken));
        }

        [Fact]
        public void SignIn_ThroughExternalProvider_OpensMain_RefusedReturnsToLogin()
        {
            using var app = new AppHarness();
            app.Launch();

            // A wrong provider password is expected to leave the app on login with no token.
            SignInExternally(app, "alee", "wrong");
            app.WaitFor<LoginPage>(() => Phone.Screen is LoginPage);
            Assert.Null(app.Session.AuthenticationToken);

            app.PointAtServer();
            SignInExternally(app, "alee", "Lake#2026");
            app.WaitFor<ProfilePage>(() => Phone.Screen is MainPage);
            Assert.Equal("alee", app.Session.CurrentUser.Username);
            // IsExternal marks a provider sign-in; the sign-out test shows such sessions sign out
            // through the provider logout page.
            Assert.True(StoreOf(app).FindSession(app.Session.AuthenticationToken).IsExternal);
        }

        [Fact]
        public void HavingTrouble_ShowsHelpWithVersion_ThirdTapShowsPicker_EnvironmentsChangeServer()
        {
            using var app = new AppHarness();
            app.Launch();
            var picker = app.Find<Picker>("EnvironmentPicker");

            // Each of three taps must show the help alert with version and build, and the
            // environment picker stays hidden until the third tap.
            for (var tap = 1; tap <= 3; tap++)
            {
                Assert.False(app.Run(() => picker.IsVisible));
                app.Tap("Having trouble?");
                // Dismisses the alert through its Ok button and returns it so its title and
                // message can be checked.
                var help = app.Answer("Ok");
                Assert.Equal("Help!", help.Title);
                Assert.Contains($"Version {AppInfo.VersionString} (Build {AppInfo.BuildString})", help.Message);
            }
            Assert.True(app.Run(() => picker.IsVisible));

            // Choosing an environment is expected to rewrite both the API and SignalR base URLs in
            // the session together.
            app.Run(() => picker.SelectedItem = "Test");
            Assert.Equal("https://test.web.flightdesk.example/api/v2/", app.Session.BaseApiUrl);
            Assert.Equal("https://test.signalr.flightdesk.example/v1", app.Session.BaseSignalRUrl);
            app.Run(() => picker.SelectedItem = "Development");
            Assert.Equal("https://web-dev.flightdesk.example/api/v2/", app.Session.BaseApiUrl);
            Assert.Equal("https://signalr-dev.flightdesk.example/v1", app.Session.BaseSignalRUrl);
        }

        [Fact]
        public void SignOut_FromMenuAndProfile_ClearsSession_ExternalShowsProviderLogout()
        {
            using var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            var token = app.Session.AuthenticationToken;
            app.OpenMenu();
            app.Tap("Logout");
            AssertSignedOut(app, token);
            // CookiesCleared counts cookie wipes, so each sign-out must add exactly one.
            Assert.Equal(1, Phone.CookiesCleared);

            app.PointAtServer();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            token = app.Session.AuthenticationToken;
            app.WaitFor<ProfilePage>();
            app.Tap("Sign out");
            AssertSignedOut(app, token);
            Assert.Equal(2, Phone.CookiesCleared);

            app.PointAtServer();
            SignInExternally(app, "alee", "Lake#2026");
            app.WaitFor<ProfilePage>(() => Phone.Screen is MainPage);
            token = app.Session.AuthenticationToken;
            app.Tap("Sign out");
            // An external session's sign-out is expected to show the provider logout page; posting
            // its empty form finishes the sign-out.
            SubmitProviderForm(app, "/provider/logout", new());
            AssertSignedOut(app, token);
        }

        [Fact]
        public void Menu_ShowsUserAndStatus_OpensEachPageOnce_HighlightsChoice()
        {
            using var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.OpenMenu();
            var menu = app.WaitFor<MenuPage>();
            Assert.NotNull(app.Find<Label>("jjones"));
            Assert.NotNull(app.Find<Label>("Connection: Connected"));
            // Losing network access is expected to update the connection label at once; restoring
            // it lets the hub reconnect, hence the wait.
            app.Run(() => Phone.NetworkAccess = NetworkAccess.None);
            Assert.NotNull(app.Find<Label>("Connection: NotConnected"));
            app.Run(() => Phone.NetworkAccess = NetworkAccess.Internet);
            app.WaitUntil(() => app.Find<Label>("Notifications: Connected") != null, "the hub status");
            // A list of the same menu item objects, so their IsSelected values keep reflecting
            // later taps.
            var items = app.Run(() => ((MenuViewModel)menu.BindingContext).MenuItems.ToList());
            // Right after sign-in the Profile item is the selected one.
            Assert.Equal(new[] { "Profile" }, items.Where(i => i.IsSelected).Select(i => i.Title));

            var pages = new Dictionary<string, Type>
            {
                ["Notifications"] = typeof(NotificationsPage), ["Search"] = typeof(SearchPage), ["Map"] = typeof(MapSearchPage),
                ["Profile"] = typeof(ProfilePage), ["About"] = typeof(AboutPage)
            };
            // Keeps each detail page so reopening a page can be checked against the instance
            // created first.
            var details = new Dictionary<string, Page>();
            foreach (var (title, type) in pages)
            {
                app.OpenMenu();
                app.Tap(title);
                // Waits by type because the visible page may appear after the tap returns.
                app.WaitUntil(() => type.IsInstanceOfType(Phone.VisiblePage), type.Name);
                details[title] = app.Run(() => ((FlyoutPage)Phone.Screen).Detail);
                Assert.Equal(new[] { title }, items.Where(i => i.IsSelected).Select(i => i.Title));
                // The selected item's row, the label's parent, is expected to have a
                // non-transparent background.
                var row = app.Find<Label>(title, menu).Parent as StackLayout;
                Assert.NotEqual(Color.Transparent, app.Run(() => row.BackgroundColor));
            }

            app.OpenMenu();
            app.Tap("Search");
            app.WaitFor<SearchPage>();
            // Assert.Same shows Search was reused rather than rebuilt, and the About row must lose
            // its highlight once Search is chosen.
            Assert.Same(details["Search"], app.Run(() => ((FlyoutPage)Phone.Screen).Detail));
            Assert.Equal(Color.Transparent, app.Run(() => (app.Find<Label>("About", menu).Parent as StackLayout).BackgroundColor));
        }

        [Fact]
        public void Profile_ShowsUserAndLoadsGroups_NotificationGroupSelectionSavesAndCancels()
        {
            using var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.WaitFor<ProfilePage>();
            Assert.NotNull(app.Find<Label>("Jane Jones"));
            Assert.NotNull(app.Find<Label>("jjones"));
            // The button shows only after the groups load, so the test waits for it to become
            // visible.
            app.WaitUntil(() => app.Find<Button>("Select notification groups")?.IsVisible == true, "the notification group button");
            Assert.Contains(app.Session.Groups, g => g.Id == "grp-pumps");

            app.Tap("Select notification groups");
            var page = app.WaitFor<NotificationGroupSelectionPage>();
            var model = app.Run(() => (NotificationGroupSelectionViewModel)page.BindingContext);
            // Ids are sorted so the expected string is stable; it records the seeded selection
            // before any change.
            Assert.Equal("grp-notify-biomed:False,grp-notify-icu:True,grp-notify-nurses:True",
                string.Join(",", model.NotificationGroups.OrderBy(d => d.Data.Id).Select(d => $"{d.Data.Id}:{d.IsSelected}")));
            // Each tap toggles a group: one is cleared and the other added, so saving leaves
            // exactly biomed and icu.
            app.Tap("Nurses On Call");
            app.Tap("Biomed Techs");
            app.Tap("Save");
            app.WaitFor<ProfilePage>();
            Assert.Equal("grp-notify-biomed,grp-notify-icu", UserGroupIds(app, "jjones"));

            app.Tap("Select notification groups");
            page = app.WaitFor<NotificationGroupSelectionPage>();
            model = app.Run(() => (NotificationGroupSelectionViewModel)page.BindingContext);
            Assert.False(model.IsAllSelected);
            // ALL selects every group, but Cancel must leave the saved ids unchanged.
            app.Tap("ALL");
            Assert.All(model.NotificationGroups, d => Assert.True(d.IsSelected));
            app.Tap("Cancel");
            app.WaitFor<ProfilePage>();
            Assert.Equal("grp-notify-biomed,grp-notify-icu", UserGroupIds(app, "jjones"));
        }

        [Fact]
        public void About_ShowsTheAppVersion()
        {
            using var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.OpenMenu();
            app.Tap("About");
            app.WaitFor<AboutPage>();
            Assert.NotNull(app.Find<Label>($"Version {AppInfo.VersionString} (Build {AppInfo.BuildString})"));
        }

        [Fact]
        public void Theme_FollowsNightMode_OnCreateAndOnResume()
        {
            using var app = new AppHarness();
            // Set before Launch so the theme is picked on create; flipping it and going to the
            // background and back exercises resume.
            Phone.NightMode = true;
            app.Launch();
            // The application's resource dictionary is expected to be the theme object itself.
            Assert.IsType<DarkTheme>(app.Run(() => Xamarin.Forms.Application.Current.Resources));

            Phone.NightMode = false;
            Phone.SendToBackground();
            Phone.BringToFront();
            Assert.IsType<LightTheme>(app.Run(() => Xamarin.Forms.Application.Current.Resources));
        }

        [Fact]
        public void SignIn_RegistersThePhonesPushToken()
        {
            using var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            // Devices are keyed by user id; the phone's push token must be registered there as an
            // Android device.
            var devices = StoreOf(app).MobileDevices[app.Session.CurrentUser.Id];
            Assert.Contains(devices, d => d.DeviceId == Phone.PushToken && d.PlatformType == Lanvetix.Models.MobileDevicePlatform.Android);
        }

        [Fact]
        public void UnhandledException_IsReportedSignsOutAndRethrows_DisposedUnobservedTaskIgnored()
        {
            using var app = new AppHarness();
            // Earlier tests' unobserved task failures are finalized before the crash handlers attach.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // keepCrashHandlers leaves the app's crash handlers attached, so Crashes.TrackedErrors
            // records what they report.
            app.Launch(keepCrashHandlers: true);
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            // Counted after sign-in so only errors from the steps below are compared.
            var tracked = Crashes.TrackedErrors.Count;

            var raised = false;
            // Set only by the disposed-object failure, so other unobserved task failures neither
            // end the loop nor pass the test.
            EventHandler<UnobservedTaskExceptionEventArgs> seen = (_, e) => raised |= e.Exception.InnerException is ObjectDisposedException;
            TaskScheduler.UnobservedTaskException += seen;
            FailUnobserved(new ObjectDisposedException("hub"));
            // The pool thread may still hold the finished task for a moment, so collect until it is finalized.
            for (var i = 0; i < 50 && !raised; i++)
            {
                System.Threading.Thread.Sleep(20);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            TaskScheduler.UnobservedTaskException -= seen;
            Assert.True(raised);
            // The disposed-object failure must be ignored: nothing new tracked and the user still
            // signed in.
            Assert.Equal(tracked, Crashes.TrackedErrors.Count);
            Assert.NotNull(app.Session.AuthenticationToken);

            var token = app.Session.AuthenticationToken;
            var boom = new InvalidOperationException("boom");
            // A real unhandled exception must be tracked, sign the user out and surface again as
            // an ApplicationException.
            Assert.Throws<ApplicationException>(() => app.Run(() => Phone.RaiseUnhandledException(boom)));
            Assert.Same(boom, Crashes.TrackedErrors.Last());
            AssertSignedOut(app, token);
        }

        /// <summary>
        /// NoInlining keeps the task reachable only from this frame, so once it returns the GC can
        /// finalize the faulted task and raise UnobservedTaskException; waiting on AsyncWaitHandle
        /// blocks until the task faults without observing its exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void FailUnobserved(Exception exception) => ((IAsyncResult)Task.Run(() => throw exception)).AsyncWaitHandle.WaitOne();

        #endregion

        #region Rules the jobs rest on

        [Fact]
        public void SignIn_Failures_ShowTheirMessage_FailureAfterAcceptanceReturnsToNewLogin()
        {
            using var app = new AppHarness();
            app.Launch();
            // Reads whichever login page is visible, because a failure may replace the page.
            string MessageShown() => app.Run(() => ((LoginViewModel)Phone.VisiblePage.BindingContext).Message);
            app.Enter("Username", "jjones");
            app.Enter("Password", "wrong");
            app.Enter("Company Code", "NORTH");

            // A company without a provider signs in with the password: refused (401).
            app.Tap("Sign In");
            app.WaitUntil(() => MessageShown() == Incorrect, "the 401 message");
            // Another status shows the server's own text; no server at all shows the connection error.
            foreach (var url in new[] { app.ServerUrl + "/missing/", "http://127.0.0.1:9/api/v2/" })
            {
                app.Session.BaseApiUrl = url;
                // Clears the message so the wait below sees one set by this attempt.
                app.Run(() => ((LoginViewModel)Phone.VisiblePage.BindingContext).Message = "");
                app.Tap("Sign In");
                // The pattern needs a non-empty message that differs from Incorrect, proving the
                // other status and the connection failure each show their own text.
                app.WaitUntil(() => MessageShown() is { Length: > 0 } m && m != Incorrect, "the error's message");
            }

            // Accepted, but the user's profile cannot be loaded: the session is dropped.
            app.PointAtServer();
            // A profile id that matches nothing lets the password be accepted while the profile
            // load fails.
            StoreOf(app).Data.Customers.SelectMany(c => c.Users).Single(u => u.Username == "jjones").UserCustomer.ProfileId = "missing";
            // Kept so the wait can tell that a new LoginPage replaced it.
            var first = app.Page;
            app.Enter("Password", "Nurse#2026");
            app.Tap("Sign In");
            app.WaitFor<LoginPage>(() => Phone.VisiblePage is LoginPage page && page != first);
            Assert.Null(app.Session.AuthenticationToken);
            Assert.Null(app.Session.CurrentUser);
        }

        [Fact]
        public void Profile_WithoutNotificationGroups_HidesTheButton()
        {
            using var app = new AppHarness();
            app.Launch();
            // Done before sign-in so the user still has groups but none marked for notifications.
            foreach (var group in StoreOf(app).Data.Customers.SelectMany(c => c.Groups))
                group.IsNotificationGroup = false;
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.WaitFor<ProfilePage>();
            // Waits for the groups so the hidden button is checked after loading, not before it.
            app.WaitUntil(() => app.Session.Groups.Count > 0, "the groups");
            Assert.False(app.Run(() => app.Find<Button>("Select notification groups").IsVisible));
        }

        #endregion
    }
}
