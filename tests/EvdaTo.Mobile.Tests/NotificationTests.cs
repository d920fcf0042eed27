/*
 * Tests the notification feature end to end through the app harness. Helpers sign in, open the Map
 * page for its navigation bar, tap the bell and wait for the three open notifications. They then
 * read the list's ids, the bar's badge, and the server's stored copy of a notification under the
 * store's lock. Other helpers post directly to the server's API with a bearer token to raise or
 * dismiss notifications as the platform or another user would, and open a notification's action
 * sheet by tapping its message. The job tests follow each user task; the later tests pin down the
 * rules those tasks depend on, such as when actions are offered, hub delivery after restart or
 * re-login, badge clearing, and the converters' colours and local times.
 */
using System.Globalization;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using Android;
using EvdaTo.Mobile.Converters;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.ViewModels;
using EvdaTo.Mobile.Views;
using EvdaTo.Server;
using Lanvetix.Models;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Tests
{
    /// <summary>Issue 8: the notification lists, detail, dismissal, comments, map, live updates and push.
    /// Seed (jjones, NORTH): open n-101 (priority 1, comment required), n-103 (2), n-102 (3);
    /// dismissed n-104, n-105.</summary>
    public class NotificationTests
    {
        /// <summary>
        /// Message texts used to find seeded notifications by tapping: Alarm is n-101, Battery is
        /// n-102 and Dismissed is n-104, as the tests below confirm against the server.
        /// </summary>
        const string Alarm = "Pump 1002 occlusion alarm in ICU";
        const string Battery = "Pump 1001 battery at 10%";
        const string Dismissed = "Pump 2001 air-in-line alarm";

        /// <summary>Signs in as jjones, opens the Map page (it carries the navigation bar) and taps the bell.</summary>
        static (NavigationBar Bar, NotificationsViewModel List) OpenByBell(AppHarness app)
        {
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.OpenMenu();
            app.Tap("Map");
            var mapPage = app.WaitFor<MapSearchPage>();
            // The navigation bar is the Map page's title view; it is fetched inside app.Run like
            // every other read of the views.
            var bar = app.Run(() => (NavigationBar)NavigationPage.GetTitleView(mapPage));
            app.Tap(app.Run(() => bar.FindByName<Image>("NotificationImage")));
            var list = (NotificationsViewModel)app.WaitFor<NotificationsPage>().BindingContext;
            // Returns only once the open list holds all three seeded open notifications.
            app.WaitUntil(() => list.Notifications?.Count == 3, "the open notifications");
            return (bar, list);
        }

        /// <summary>
        /// Copies the ids to an array inside app.Run, so the comparison works on a snapshot rather
        /// than on the live collection.
        /// </summary>
        static string[] Ids(AppHarness app, NotificationsViewModel list) => app.Run(() => list.Notifications.Select(n => n.Id).ToArray());

        /// <summary>
        /// Returns whether the dot is visible, plus the count text or null when the count label is
        /// hidden; for example (true, "3") with three open notifications.
        /// </summary>
        static (bool Dot, string Count) Badge(AppHarness app, NavigationBar bar) => app.Run(() =>
        {
            var count = bar.FindByName<Label>("OpenNotificationsCountLabel");
            return (bar.FindByName<Image>("OpenNotificationsImage").IsVisible, count.IsVisible ? count.Text : null);
        });

        /// <summary>
        /// Searches every customer's notifications in the server's in-memory store while holding
        /// its lock; Single throws if the id is missing or appears twice.
        /// </summary>
        static Notification OnServer(AppHarness app, string id)
        {
            var store = app.Server.Services.GetRequiredService<Store>();
            lock (store.Lock)
                return store.Data.Customers.SelectMany(c => c.Notifications).Single(n => n.Id == id);
        }

        /// <summary>
        /// Sends the request synchronously and throws on any non-success status, so a rejected call
        /// fails the test at once; a null token sends no Authorization header.
        /// </summary>
        static JObject Post(AppHarness app, string route, object body, string token)
        {
            using var http = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, $"{app.ServerUrl}/api/v2/{route}")
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var response = http.Send(request);
            response.EnsureSuccessStatusCode();
            return JObject.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>The platform's rules raise a notification for the item (the server pushes it on the hub).</summary>
        static string Raise(AppHarness app, string entityId, string typeId) =>
            (string)Post(app, "customers/cust-north/rules/notifications", new { EntityId = entityId, NotificationTypeId = typeId }, app.Session.AuthenticationToken)["Id"];

        /// <summary>
        /// Tapping a message in the list opens that notification's action sheet, waited for up to
        /// the harness timeout.
        /// </summary>
        static Dialog Actions(AppHarness app, string message)
        {
            app.Tap(message);
            return Phone.WaitForDialog(AppHarness.Timeout);
        }

        // ---- One test a job ----

        [Fact]
        public void Job1_Lists_OpenByPriorityThenCreation_DismissedOnDemand_BarFollowsOpenList()
        {
            using var app = new AppHarness();
            var (bar, list) = OpenByBell(app);

            // The open list is ordered by priority ascending: n-101 (1), n-103 (2), n-102 (3).
            Assert.Equal(new[] { "n-101", "n-103", "n-102" }, Ids(app, list));
            Assert.Equal("Open Notifications", list.Title);
            Assert.Equal((true, "3"), Badge(app, bar));

            app.Tap("Dismissed");
            app.WaitUntil(() => list.Notifications.Count == 2, "the dismissed notifications");
            Assert.Equal(new[] { "n-104", "n-105" }, Ids(app, list));
            Assert.Equal("Dismissed Notifications", list.Title);
            // While the dismissed list is shown, the badge still counts the open notifications.
            Assert.Equal((true, "3"), Badge(app, bar));

            app.Tap("Open");
            Assert.Equal(new[] { "n-101", "n-103", "n-102" }, Ids(app, list));
        }

        [Fact]
        public void Job2_View_DetailShowsTheNotificationAndItsActions()
        {
            using var app = new AppHarness();
            var (_, list) = OpenByBell(app);

            Actions(app, Alarm).Tap("View");
            var detail = (NotificationDetailViewModel)app.WaitFor<NotificationDetailPage>().BindingContext;
            Assert.NotNull(app.Find<Label>(Alarm));
            Assert.NotNull(app.Find<Label>("Priority: 1"));
            // Takes the first label text that starts with "Created"; the null-conditional
            // comparison skips labels with no text.
            Assert.StartsWith("Created: ", app.FindAll<Label>().Select(l => l.Text).First(t => t?.StartsWith("Created") == true));
            // An open notification has no dismissed date.
            Assert.Null(detail.DismissedDate);
            app.Tap("...");
            var sheet = Phone.WaitForDialog(AppHarness.Timeout);
            // n-101 requires a comment, so the detail page offers only dismissal with a comment.
            Assert.Equal(new[] { "Dismiss with Comment", "Cancel" }, sheet.Buttons);
            sheet.Tap("Cancel");

            app.Run(() => app.Page.Navigation.PopAsync());
            app.Tap("Dismissed");
            app.WaitUntil(() => list.Notifications.Count == 2, "the dismissed notifications");
            Actions(app, Dismissed).Tap("View");
            // The extra predicate ties the wait to the detail page for n-104 rather than to any
            // detail page.
            detail = (NotificationDetailViewModel)app.WaitFor<NotificationDetailPage>(() => app.Page is NotificationDetailPage p && ((NotificationDetailViewModel)p.BindingContext).Notification.Id == "n-104").BindingContext;
            Assert.NotNull(app.Find<Label>("Corrective Action: False alarm"));
            Assert.NotNull(app.Find<Label>("Dismissed By: Jane Jones"));
            // The expected text is built from the server's stored dismissal time converted to
            // local time and formatted with the general short pattern "g".
            var dismissedAt = OnServer(app, "n-104").Dismissals[0].Dismissed.ToLocalTime();
            Assert.Equal($"Dismissed: {dismissedAt:g}", detail.DismissedDate);
            Assert.Equal(new[] { "False alarm", "Checked the line, all clear" }, detail.NotificationComments.Select(c => c.Comment));
            Assert.NotNull(app.Find<Label>("Checked the line, all clear"));
            app.Tap("...");
            sheet = Phone.WaitForDialog(AppHarness.Timeout);
            // A dismissed notification only accepts appended comments.
            Assert.Equal(new[] { "Append Comment", "Cancel" }, sheet.Buttons);
            sheet.Tap("Append Comment");
            app.WaitFor<AppendCommentPage>();
        }

        [Fact]
        public void Job3_Dismiss_ServerDismissesIt_OpenListAndCountUpdate()
        {
            using var app = new AppHarness();
            var (bar, list) = OpenByBell(app);

            Actions(app, Battery).Tap("Dismiss");

            // n-102 leaves the open list, and the badge drops from 3 to 2.
            app.WaitUntil(() => list.Notifications.Count == 2, "the open list without n-102");
            Assert.Equal(new[] { "n-101", "n-103" }, Ids(app, list));
            Assert.Equal((true, "2"), Badge(app, bar));
            var onServer = OnServer(app, "n-102");
            Assert.True(onServer.IsDismissed);
            // The single dismissal is recorded against the signed-in user's id.
            Assert.Equal("u-jones", onServer.Dismissals.Single().DismissedByUserId);
        }

        [Fact]
        public void Job4_DismissWithComment_TemplatesRequiredCommentRefusedWhileEmpty_ThenDismissedAndBack()
        {
            using var app = new AppHarness();
            var (bar, list) = OpenByBell(app);

            var sheet = Actions(app, Alarm);
            // A notification that requires a comment is not offered a plain Dismiss.
            Assert.DoesNotContain("Dismiss", sheet.Buttons);
            sheet.Tap("Dismiss with Comment");
            var page = app.WaitFor<NotificationDismissalPage>();
            Assert.NotNull(app.Find<Label>(Alarm));

            // Dismissing with an empty comment shows the validation message and sends nothing, so
            // the server still holds n-101 as open.
            app.Tap("Dismiss");
            var dismissal = (NotificationDismissalViewModel)page.BindingContext;
            Assert.Equal("A comment is required to dismiss this notification.", dismissal.ValidationMessage);
            Assert.NotNull(app.Find<Label>(dismissal.ValidationMessage));
            Assert.False(OnServer(app, "n-101").IsDismissed);

            app.Tap("Select Comment");
            sheet = Phone.WaitForDialog(AppHarness.Timeout);
            // The notification's comment templates are listed as sheet buttons, followed by
            // Cancel.
            Assert.Equal(new[] { "Alarm silenced", "Pump replaced", "False alarm", "Cancel" }, sheet.Buttons);
            sheet.Tap("Pump replaced");
            // Picking a template fills the editor asynchronously, hence the wait.
            app.WaitUntil(() => app.Find<Editor>("Tap to type...").Text == "Pump replaced", "the picked comment");

            app.Tap("Dismiss");
            app.WaitFor<NotificationsPage>();
            app.WaitUntil(() => list.Notifications.Count == 2, "the open list without n-101");
            Assert.Equal((true, "2"), Badge(app, bar));
            var onServer = OnServer(app, "n-101");
            Assert.True(onServer.IsDismissed);
            Assert.Equal("Pump replaced", onServer.Dismissals.Single().Comment);
        }

        [Fact]
        public void Job5_AppendComment_TemplatesUpdateOnlyWithText_ServerKeepsIt()
        {
            using var app = new AppHarness();
            var (_, list) = OpenByBell(app);
            app.Tap("Dismissed");
            app.WaitUntil(() => list.Notifications.Count == 2, "the dismissed notifications");

            var sheet = Actions(app, Dismissed);
            Assert.Equal(new[] { "View", "Append Comment", "Cancel" }, sheet.Buttons);
            sheet.Tap("Append Comment");
            app.WaitFor<AppendCommentPage>();
            var update = app.Find<Button>("Update");
            // Update starts disabled because there is no text yet.
            Assert.False(update.IsEnabled);

            app.Tap("Select Comment");
            Phone.WaitForDialog(AppHarness.Timeout).Tap("Alarm silenced");
            app.WaitUntil(() => update.IsEnabled, "Update enabled");
            // Text made only of spaces counts as empty and disables Update again.
            app.Enter("Tap to type...", "  ");
            Assert.False(update.IsEnabled);
            app.Enter("Tap to type...", "Line replaced, pump retested");
            Assert.True(update.IsEnabled);

            app.Tap("Update");
            app.WaitFor<NotificationsPage>();
            // The appended comment is the notification's last comment, typed as a notification
            // comment and carrying the user's full name.
            var comment = OnServer(app, "n-104").Comments.Last();
            Assert.Equal("Line replaced, pump retested", comment.Comment);
            Assert.Equal(CommentType.Notification, comment.Type);
            Assert.Equal("Jane Jones", comment.UserFullName);
        }

        [Fact]
        public void Job6_ViewOnMap_ShowsTheCauseOnItsFloorMap_NoLocationGivesAToast()
        {
            using var app = new AppHarness();
            var (_, list) = OpenByBell(app);

            Actions(app, Alarm).Tap("View on Map");
            var map = (FloorMapViewModel)app.WaitFor<FloorMapPage>().BindingContext;
            // View on Map opens the floor map that holds the notification's item, showing exactly
            // one marker.
            app.WaitUntil(() => map.MobileMapEntities?.Count == 1, "the item's marker");
            Assert.Equal("map-east-1", map.Map.Id);
            var marker = map.MobileMapEntities.Single().MapEntity;
            // Marker coordinates are cast to double so the tuple compares against the double
            // literals.
            Assert.Equal(("ent-pump-1002", 600d, 300d), (marker.EntityId, (double)marker.X, (double)marker.Y));

            app.Run(() => app.Page.Navigation.PopAsync());
            app.WaitFor<NotificationsPage>();
            // Raises a notification for an item with no map location; the hub push grows the list
            // from 3 to 4.
            Raise(app, "ent-chair-b", "nt-zone");
            app.WaitUntil(() => list.Notifications.Count == 4, "the new notification");
            Actions(app, "Item Left Area: Wheelchair B").Tap("View on Map");
            // With no location, a toast appears and the app stays on the list instead of opening a
            // map.
            app.WaitUntil(() => Phone.Toasts.Any(t => t.Text == "The selected item does not have a map location."), "the toast");
            Assert.IsType<NotificationsPage>(app.Page);
        }

        [Fact]
        public void Job7_Live_HubNewNotificationToastsAndRefreshes_DismissalElsewhereRefreshesCount()
        {
            using var app = new AppHarness();
            var (bar, list) = OpenByBell(app);

            // The hub's handlers run on its thread one after another: wait for all they change.
            var id = Raise(app, "ent-pump-1001", "nt-alarm");
            // The list, the badge and the toast's sound are awaited together because the hub
            // handlers finish one after another.
            app.WaitUntil(() => list.Notifications.Count == 4 && Badge(app, bar) == (true, "4") && Phone.RingtonesPlayed.Count == 1, "the list, the count 4 and the toast's sound");
            // Same priority as n-101, created later: after it.
            Assert.Equal(new[] { "n-101", id, "n-103", "n-102" }, Ids(app, list));
            Assert.StartsWith("Pump Alarm: Pump 1001", Phone.Toasts.Single().Text);

            // Signs in a second user directly over the API, without a token, to obtain that user's
            // token.
            var smith = (string)Post(app, "authentication/login", new { Username = "ssmith", Password = "Biomed#2026", CompanyCode = "NORTH" }, null)["Token"];
            // A dismissal made by another user reaches this app over the hub, lowering both the
            // badge and the list.
            Post(app, "customers/cust-north/notifications/n-102/dismiss", new { NotificationId = "n-102", DismissedByUserId = "u-smith" }, smith);
            app.WaitUntil(() => Badge(app, bar) == (true, "3") && list.Notifications.Count == 3, "the count 3 and the list");
            Assert.Equal(new[] { "n-101", id, "n-103" }, Ids(app, list));
        }

        [Fact]
        public void Job8_Push_SystemNotificationOnlyInBackgroundWithSession_CancelOnDismissed_ToastsOnlyInForeground()
        {
            using var app = new AppHarness();
            // Push data is all strings, so the dismissed flag and the priority arrive as text.
            var message = new Dictionary<string, string>
            {
                ["messageType"] = "Notification",
                ["notificationId"] = "n-201",
                ["notificationIsDismissed"] = "False",
                ["notificationPriority"] = "1",
                ["notificationMessage"] = Alarm
            };
            app.Launch();
            // Before anyone signs in, a push received in the background shows nothing.
            Phone.SendToBackground();
            Phone.DeliverPushMessage(message);
            Assert.Empty(Phone.Notifications);

            Phone.BringToFront();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            Phone.SendToBackground();
            Phone.DeliverPushMessage(message);
            // With a session and the app in the background, the push becomes a system notification
            // titled with its priority.
            var shown = Phone.Notifications.Values.Single();
            Assert.Equal(("Priority: 1", Alarm), (shown.Title, shown.Text));
            // Redelivering the same id keeps a single system notification rather than adding a
            // second one.
            Phone.DeliverPushMessage(message);
            Assert.Single(Phone.Notifications);

            // The same id flagged as dismissed cancels the shown notification;
            // CancelledNotifications holds that very object.
            Phone.DeliverPushMessage(new Dictionary<string, string>(message) { ["notificationIsDismissed"] = "True" });
            Assert.Empty(Phone.Notifications);
            Assert.Same(shown, Phone.CancelledNotifications.Single());

            // The system stopped the idle service in between: the next instance still cancels it.
            Phone.DeliverPushMessage(new Dictionary<string, string>(message) { ["notificationId"] = "n-204" });
            Phone.StopMessagingService();
            Phone.DeliverPushMessage(new Dictionary<string, string>(message) { ["notificationId"] = "n-204", ["notificationIsDismissed"] = "True" });
            Assert.Empty(Phone.Notifications);

            // An empty payload and a message whose type is not Notification both show nothing.
            Phone.DeliverPushMessage(new Dictionary<string, string>());
            Phone.DeliverPushMessage(new Dictionary<string, string>(message) { ["messageType"] = "EntityChange", ["notificationId"] = "n-202" });
            Assert.Empty(Phone.Notifications);

            var toasts = DependencyService.Get<IToastService>();
            // This toast is requested while the app is in the background; the later assertion
            // lists only the two foreground toasts.
            toasts.ShowLongMessage("New Notification", "in the background", true);
            Phone.BringToFront();
            // In the foreground a push produces no system notification.
            Phone.DeliverPushMessage(new Dictionary<string, string>(message) { ["notificationId"] = "n-203" });
            Assert.Empty(Phone.Notifications);
            // Only a toast asked to play sound rings, so one ringtone is played for these two
            // toasts.
            toasts.ShowShortMessage("", "quiet", false);
            toasts.ShowLongMessage("New Notification", "with sound", true);
            Assert.Equal(new[] { "quiet", "with sound" }, Phone.Toasts.Select(t => t.Text));
            Assert.Single(Phone.RingtonesPlayed);

            // No default notification tone on the phone: the toast shows, silently.
            Phone.HasNotificationTone = false;
            toasts.ShowLongMessage("New Notification", "no tone", true);
            Assert.Equal("no tone", Phone.Toasts.Last().Text);
            Assert.Single(Phone.RingtonesPlayed);
        }

        // ---- The rules and branches the jobs rest on ----

        [Fact]
        public void Live_AfterRestartWithStoredSession_HubStillBringsNewNotifications()
        {
            using var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            // Restarting with the stored session reopens the app on the notifications page without
            // signing in again.
            app.Restart();
            app.WaitFor<NotificationsPage>();
            // Waits for the hub to report "Connected" before raising, so the push is not sent
            // before the app is listening.
            app.WaitUntil(() => DependencyService.Get<ISignalRService>().ConnectionState == "Connected" && app.Session.OpenNotifications.Count == 3, "the hub and the open list");

            var id = Raise(app, "ent-pump-1001", "nt-alarm");
            app.WaitUntil(() => app.Session.OpenNotifications.Any(n => n.Id == id) && Phone.Toasts.Any(t => t.Text.StartsWith("Pump Alarm: Pump 1001")), "the new notification and its toast");
        }

        [Fact]
        public void ViewOnMap_AfterRestartWithStoredSession_IsOffered()
        {
            using var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.Restart();
            app.WaitFor<NotificationsPage>();
            // The session's maps must be loaded, because View on Map is offered only when maps
            // exist.
            app.WaitUntil(() => app.Session.OpenNotifications.Count == 3 && app.Session.Maps?.Count > 0, "the open list and the session's maps");

            Assert.Contains("View on Map", Actions(app, Alarm).Buttons);
        }

        [Fact]
        public void ActionSheet_OffersDismissOnlyWhenAllowed_AndTheMapOnlyWithMaps()
        {
            using var app = new AppHarness();
            OpenByBell(app);

            var sheet = Actions(app, Battery);
            // n-102 does not require a comment, so every action is offered.
            Assert.Equal(new[] { "View", "Dismiss", "Dismiss with Comment", "View on Map", "Cancel" }, sheet.Buttons);
            sheet.Dismiss();

            // With the session's maps cleared, View on Map is no longer offered.
            app.Run(() => app.Session.Maps.Clear());
            sheet = Actions(app, Battery);
            Assert.DoesNotContain("View on Map", sheet.Buttons);
            sheet.Dismiss();
            // Closing the sheet without a choice leaves the app on the list.
            Assert.IsType<NotificationsPage>(app.Page);
        }

        [Fact]
        public void Dismissal_CommentNotRequired_DismissesWithoutOne_DetailDismissGoesBack()
        {
            using var app = new AppHarness();
            var (_, list) = OpenByBell(app);

            Actions(app, Battery).Tap("Dismiss with Comment");
            var page = app.WaitFor<NotificationDismissalPage>();
            // The comment picker is shown even when a comment is optional.
            Assert.True(((NotificationDismissalViewModel)page.BindingContext).ShowCommentsPicker);
            app.Tap("Dismiss");
            app.WaitFor<NotificationsPage>();
            Assert.True(OnServer(app, "n-102").IsDismissed);
            // Dismissing without a comment stores a null comment.
            Assert.Null(OnServer(app, "n-102").Dismissals.Single().Comment);

            app.WaitUntil(() => list.Notifications.Count == 2, "the open list without n-102");
            // n-103 is dismissed from its detail page, which then returns to the list.
            Actions(app, "Wheelchair A left East Floor 1").Tap("View");
            app.WaitFor<NotificationDetailPage>();
            app.Tap("...");
            Phone.WaitForDialog(AppHarness.Timeout).Tap("Dismiss");
            app.WaitFor<NotificationsPage>();
            Assert.True(OnServer(app, "n-103").IsDismissed);
            app.WaitUntil(() => list.Notifications.Count == 1, "the open list without n-103");
        }

        [Fact]
        public void Dismissal_WithCommentFromTheDetailPage_ReturnsToTheList()
        {
            using var app = new AppHarness();
            var (_, list) = OpenByBell(app);

            Actions(app, Battery).Tap("View");
            app.WaitFor<NotificationDetailPage>();
            app.Tap("...");
            Phone.WaitForDialog(AppHarness.Timeout).Tap("Dismiss with Comment");
            app.WaitFor<NotificationDismissalPage>();
            app.Tap("Select Comment");
            Phone.WaitForDialog(AppHarness.Timeout).Tap("Charging");
            app.WaitUntil(() => app.Find<Editor>("Tap to type...").Text == "Charging", "the picked comment");
            app.Tap("Dismiss");

            app.WaitFor<NotificationsPage>();
            // After dismissing, the detail page is removed from the navigation stack, not just
            // covered by the list.
            Assert.DoesNotContain(app.Run(() => app.Page.Navigation.NavigationStack.ToList()), p => p is NotificationDetailPage);
            Assert.Equal("Charging", OnServer(app, "n-102").Dismissals.Single().Comment);
            app.WaitUntil(() => list.Notifications.Count == 2, "the open list without n-102");
            // The session is still valid after the dismissal round trip.
            Assert.True(app.Session.IsSessionValid());
        }

        [Fact]
        public void NavigationBar_NoOpenNotifications_HidesCountAndDot_AndClearsTheBadge()
        {
            using var app = new AppHarness();
            var (bar, _) = OpenByBell(app);
            var push = DependencyService.Get<IPushNotificationService>();
            // The push badge mirrors the open count of 3.
            Assert.Equal(3, push.BadgeIndicator);

            // Assigning a new empty collection hides both the dot and the count and sets the push
            // badge to 0.
            app.Run(() => app.Session.OpenNotifications = new System.Collections.ObjectModel.ObservableCollection<Notification>());
            Assert.Equal((false, null), Badge(app, bar));
            Assert.Equal(0, push.BadgeIndicator);
        }

        [Fact]
        public void SignedOutAndInAgain_OnlyTheShownBarListens_ANewNotificationToastsOnce()
        {
            using var app = new AppHarness();
            OpenByBell(app);
            app.OpenMenu();
            app.Tap("Logout");
            app.WaitFor<LoginPage>();
            app.PointAtServer();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.OpenMenu();
            app.Tap("Map");
            app.WaitFor<MapSearchPage>();

            // The first session's bar, hidden under its list and thrown away with it, no longer listens.
            var hub = DependencyService.Get<ISignalRService>();
            // Reads the non-public delegate behind the NewNotificationReceived event by
            // reflection, to count the subscribers whose target is a NavigationBar.
            var listeners = typeof(SignalRService).GetField(nameof(SignalRService.NewNotificationReceived), BindingFlags.Instance | BindingFlags.NonPublic);
            app.WaitUntil(() => ((Delegate)listeners.GetValue(hub)).GetInvocationList().Count(d => d.Target is NavigationBar) == 1, "one bar listening");

            Raise(app, "ent-pump-1001", "nt-alarm");
            app.WaitUntil(() => Phone.Toasts.Count > 0, "the toast");
            // Exactly one toast shows, so the discarded bar did not show a second one.
            Assert.Single(Phone.Toasts);
        }

        [Fact]
        public void Converters_PriorityColours_EarliestDismissalInLocalTime()
        {
            var colour = new NotificationPriorityColorConverter();
            // Priority 3 maps to a red hex colour, 4 to orange, and an unlisted 7 to
            // Color.Default.
            Assert.Equal(Color.FromHex("#FF4545"), colour.Convert(3, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.Orange, colour.Convert(4, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.Default, colour.Convert(7, typeof(Color), null, CultureInfo.InvariantCulture));

            // The phone is at UTC+5:30, so a time left as UTC shows.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // 18:00 UTC plus 5:30 is 23:30 local.
                var utc = new DateTime(2026, 12, 14, 18, 0, 0, DateTimeKind.Utc);
                var local = new DateTime(2026, 12, 14, 23, 30, 0);
                // The earliest dismissal is chosen whatever the list order: 18:00 UTC rather than
                // the 18:30 listed first, so the result is 23:30 local.
                var dismissals = new List<NotificationDismissal> { new() { Dismissed = utc.AddMinutes(30) }, new() { Dismissed = utc } };
                var dismissed = new NotificationDismissalsToLocalTimeConverter();
                Assert.Equal(local, dismissed.Convert(dismissals, typeof(string), null, CultureInfo.InvariantCulture));
                // An empty dismissal list converts to null.
                Assert.Null(dismissed.Convert(new List<NotificationDismissal>(), typeof(string), null, CultureInfo.InvariantCulture));
                var toLocal = new DateTimeToLocalTimeConverter();
                // A single UTC time converts to the same 23:30 local value.
                Assert.Equal(local, toLocal.Convert(utc, typeof(string), null, CultureInfo.InvariantCulture));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
