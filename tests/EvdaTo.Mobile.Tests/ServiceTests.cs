/*
 * Checks the services beneath the views directly: DataService's cache and error types,
 * GroupService's filters and descendant walk, LocationHierarchyService's flat and accessible sets,
 * the DbClient search database, and SessionService's notification ordering and session checks.
 * Services are resolved through DependencyService after a sign-in through AppHarness. Call runs
 * each asynchronous call on the app's main thread and blocks for its result, so exceptions reach
 * Assert.Throws directly. The DbClient test creates its own client and needs only the harness.
 */
using System.Collections.ObjectModel;
using System.Net;
using EvdaTo.Mobile.Data;
using EvdaTo.Mobile.Models.Exceptions;
using EvdaTo.Mobile.Models.Search;
using EvdaTo.Mobile.Services;
using Lanvetix.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Tests
{
    /// <summary>
    /// The rules and error paths under the app's services: the cache and failures of DataService,
    /// GroupService's filters, the hierarchy sets, the search database and the session's checks.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// The path of the customer's open notifications; the same string is used every time, so
        /// each read hits the same cache entry.
        /// </summary>
        const string OpenNotificationsUri = "customers/cust-north/notifications?onlyDismissed=False&pastNumberOfMinutes=0";

        static AppHarness SignedIn(string username = "jjones", string password = "Nurse#2026")
        {
            var app = new AppHarness();
            app.Launch();
            app.SignIn(username, password, "NORTH");
            return app;
        }

        /// <summary>Runs a service call on the app's main thread and waits for its result.</summary>
        static T Call<T>(AppHarness app, Func<Task<T>> call) => app.Run(call).GetAwaiter().GetResult();

        static void Call(AppHarness app, Func<Task> call) => app.Run(call).GetAwaiter().GetResult();

        static TService Get<TService>() where TService : class => DependencyService.Get<TService>();

        static List<string> Ids<T>(IEnumerable<T> items, Func<T, string> id) => items.Select(id).ToList();

        [Fact]
        public void DataService_GetIsServedFromCacheUntilForcedOrCleared()
        {
            using var app = SignedIn();
            var data = Get<IDataService>();
            var notifications = Get<INotificationService>();

            var before = Call(app, () => data.GetAsync<List<Notification>>(OpenNotificationsUri));
            var dismissable = before.Where(n => n.IsUserDismissable).Select(n => n.Id).ToList();
            // Two dismissable notifications are needed so that each dismissal step below works on
            // its own id.
            Assert.True(dismissable.Count >= 2, "the seed gives jjones two dismissable notifications");

            Call(app, () => notifications.DismissNotificationAsync(dismissable[0], "Checked"));
            // The dismissal has not reached the cached answer yet, so the count is unchanged.
            Assert.Equal(before.Count, Call(app, () => data.GetAsync<List<Notification>>(OpenNotificationsUri)).Count);

            // Clearing the cache sends the next read to the server, which no longer lists the
            // dismissed notification.
            data.ClearCache();
            var afterClear = Call(app, () => data.GetAsync<List<Notification>>(OpenNotificationsUri));
            Assert.Equal(before.Count - 1, afterClear.Count);
            Assert.DoesNotContain(afterClear, n => n.Id == dismissable[0]);

            Call(app, () => notifications.DismissNotificationAsync(dismissable[1], "Checked"));
            Assert.Equal(before.Count - 1, Call(app, () => data.GetAsync<List<Notification>>(OpenNotificationsUri)).Count);
            // forceRefresh skips the cached answer even when one is present, so only that read
            // sees the second dismissal.
            Assert.Equal(before.Count - 2, Call(app, () => data.GetAsync<List<Notification>>(OpenNotificationsUri, forceRefresh: true)).Count);

            // A cause keeps its subtype through the wire and the cache.
            Assert.Contains(Call(app, () => data.GetAsync<List<Notification>>(OpenNotificationsUri)), n => n.Cause is RuleEntityCause);
        }

        [Fact]
        public void DataService_RefusedTokenRaisesUnauthorized_OtherFailuresApiExceptionWithStatus()
        {
            using var app = SignedIn();
            var data = Get<IDataService>();
            var token = app.Session.AuthenticationToken;

            app.Session.AuthenticationToken = "refused-token";
            // forceRefresh keeps the answer from coming out of the cache, so the refused token
            // reaches the server and yields UnauthorizedException with status 401.
            var unauthorized = Assert.Throws<UnauthorizedException>(() => Call(app, () => data.GetAsync<User>("users/u-jones", forceRefresh: true)));
            Assert.Equal(HttpStatusCode.Unauthorized, unauthorized.StatusCode);

            app.Session.AuthenticationToken = token;
            // An unknown entity gives 404 as a plain ApiException, not the unauthorized subtype.
            var notFound = Assert.ThrowsAny<ApiException>(() => Call(app, () => data.GetAsync<Entity>("customers/cust-north/entities/no-such-item")));
            Assert.IsNotType<UnauthorizedException>(notFound);
            Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
        }

        [Fact]
        public void GroupService_FiltersByTypeAndArea_AndWalksDescendantsWithinTheArea()
        {
            using var app = SignedIn();
            var groups = Get<IGroupService>();
            var all = Call(app, () => groups.GetGroupsAsync());

            // With no area and no types, the filter returns the full list unchanged and in the
            // same order.
            Assert.Equal(all, Call(app, () => groups.FilterGroupsAsync(all)));

            // ICU floor: the pump groups on it and above it; the East 2 and West pumps lie elsewhere.
            var icuPumps = Call(app, () => groups.FilterGroupsAsync(all, "lh-north-east-1", new List<string> { "em-pump" }));
            // The ids are sorted because the tests do not assert the filter's own order.
            Assert.Equal(new[] { "grp-equipment", "grp-pumps", "grp-pumps-icu" }, Ids(icuPumps, g => g.Id).OrderBy(i => i));

            // Two types matching one group list it once.
            var spaces = Call(app, () => groups.FilterGroupsAsync(all, null, new List<string> { "em-room", "em-unit" }));
            Assert.Equal(new[] { "grp-rooms-east", "grp-spaces", "grp-units" }, Ids(spaces, g => g.Id).OrderBy(i => i));

            // Pre-order beneath the start; West Pumps is outside East Tower; overlapping starts add nothing twice.
            var descendants = Call(app, () => groups.GetDescendantGroupsAsync(new List<string> { "grp-equipment", "grp-pumps" }, "lh-north-east"));
            // The start groups appear only where one lies below another: grp-pumps shows up once,
            // as a child of grp-equipment, and grp-equipment itself is left out.
            Assert.Equal(new[] { "grp-pumps", "grp-pumps-icu", "grp-pumps-east2", "grp-wheelchairs" }, Ids(descendants, g => g.Id));

            // An unknown start group gives an empty list rather than an error.
            Assert.Empty(Call(app, () => groups.GetDescendantGroupsAsync(new List<string> { "no-such-group" }, "lh-north")));
        }

        [Fact]
        public void LocationHierarchyService_FlattensTheTree_AndBuildsAccessibleSets()
        {
            using var app = SignedIn("ssmith", "Biomed#2026");
            var hierarchies = Get<ILocationHierarchyService>();

            // Passing false returns only the root of the tree.
            var tree = Call(app, () => hierarchies.GetLocationHierarchiesAsync(false));
            Assert.Equal(new[] { "lh-north" }, Ids(tree, l => l.Id));

            var flat = Call(app, () => hierarchies.GetLocationHierarchiesAsync());
            // By default the tree is flattened in pre-order, each parent before its children.
            Assert.Equal(new[] { "lh-north", "lh-north-east", "lh-north-east-1", "lh-north-east-2", "lh-north-west", "lh-north-west-1" }, Ids(flat, l => l.Id));

            // Default start: the user's East Tower, with its floors and the campus above, not the West Wing.
            var accessible = Call(app, () => hierarchies.GetAccessibleLocationHierarchiesAsync());
            // The default start is the user's own hierarchy, taking in its descendants and its
            // ancestors.
            Assert.Equal(new[] { "lh-north", "lh-north-east", "lh-north-east-1", "lh-north-east-2" }, Ids(accessible, l => l.Id).OrderBy(i => i));

            var westOnly = Call(app, () => hierarchies.GetAccessibleLocationHierarchiesAsync("lh-north-west", includeAncestors: false));
            // With includeAncestors false, the campus above the West Wing is left out.
            Assert.Equal(new[] { "lh-north-west", "lh-north-west-1" }, Ids(westOnly, l => l.Id));

            // An unknown area gives an empty set.
            Assert.Empty(Call(app, () => hierarchies.GetAccessibleLocationHierarchiesAsync("no-such-area")));
        }

        [Fact]
        public async Task DbClient_ScopesSearchesByUserAndCustomer_AndKeepsSavedSearchLinks()
        {
            using var app = new AppHarness();
            var db = new DbClient();
            RecentSearch Recent(string user, string customer, string text) =>
                new RecentSearch { UserId = user, CustomerId = customer, SearchText = text, Created = DateTime.UtcNow };

            await db.CreateRecentSearchAsync(Recent("u1", "c1", "first"));
            await db.CreateRecentSearchAsync(Recent("u1", "c1", "second"));
            await db.CreateRecentSearchAsync(Recent("u2", "c1", "other user"));
            await db.CreateRecentSearchAsync(Recent("u1", "c2", "other customer"));

            Task<List<RecentSearch>> RecentOf(string user, string customer) => db.GetRecentSearchesAsync(user, customer);
            // Only u1's searches under c1 come back, newest first; searches by another user or
            // under another customer are excluded.
            Assert.Equal(new[] { "second", "first" }, Ids(await RecentOf("u1", "c1"), r => r.SearchText));

            var saved = await db.SaveSearchAsync(new SavedSearch { UserId = "u1", CustomerId = "c1", Title = "Pumps" });
            // Saving assigns the record a positive Id, and the saved search is then found only
            // under its own user and customer.
            Assert.True(saved.Id > 0);
            Assert.Single(await db.GetSavedSearchesAsync("u1", "c1"));
            Assert.Empty(await db.GetSavedSearchesAsync("u1", "c2"));
            Assert.Empty(await db.GetSavedSearchesAsync("u2", "c1"));

            // Only the newest of u1/c1 is linked, though u1/c2's search is newer.
            await db.SetSavedSearchIdOnLatestRecentSearchAsync("u1", "c1", saved.Id);
            // A SavedSearchId of 0 marks a recent search that is not linked to any saved search.
            Assert.Equal(new[] { saved.Id, 0 }, (await RecentOf("u1", "c1")).Select(r => r.SavedSearchId));
            Assert.Equal(0, (await RecentOf("u1", "c2")).Single().SavedSearchId);

            await db.RemoveSavedSearchIdOnRecentSearchesAsync(saved.Id);
            Assert.All(await RecentOf("u1", "c1"), r => Assert.Equal(0, r.SavedSearchId));

            await db.SetSavedSearchIdOnLatestRecentSearchAsync("u1", "c1", saved.Id);
            // Deleting all saved searches also unlinks the recent searches, so none of them
            // reports IsSaved.
            await db.DeleteAllSavedSearchesAsync();
            Assert.Empty(await db.GetSavedSearchesAsync("u1", "c1"));
            Assert.All(await RecentOf("u1", "c1"), r => Assert.False(r.IsSaved));
        }

        [Fact]
        public void SessionService_OrdersOpenNotifications_AndChecksTheSession()
        {
            using var app = SignedIn();
            var session = app.Session;

            // Builds notifications with only the fields the ordering reads: priority and creation
            // time.
            Notification Open(string id, int priority, int minute) => new Notification
            {
                Id = id,
                Type = new NotificationType { Priority = priority },
                Created = new DateTime(2026, 1, 1, 12, minute, 0, DateTimeKind.Utc)
            };
            var refreshed = 0;
            // The subscription counts refresh messages; a single assignment should raise exactly
            // one.
            MessagingCenter.Subscribe<SessionService>(this, "CachedOpenNotificationsRefreshed", _ => refreshed++);
            app.Run(() => session.OpenNotifications = new ObservableCollection<Notification>
            {
                Open("low", 5, 0), Open("urgent-later", 1, 30), Open("urgent", 1, 10)
            });
            MessagingCenter.Unsubscribe<SessionService>(this, "CachedOpenNotificationsRefreshed");
            // Sorted by priority ascending, then by creation time: both priority-1 notifications
            // come first, the one created at minute 10 before the one at minute 30, then the
            // priority-5 one.
            Assert.Equal(new[] { "urgent", "urgent-later", "low" }, Ids(session.OpenNotifications, n => n.Id));
            Assert.Equal(1, refreshed);

            // IsSessionActive asks the server, so it runs on the main thread.
            Assert.True(app.Run(session.IsSessionActive));
            var token = session.AuthenticationToken;

            // The server refuses the token: active is false, valid (local) stays true. (Initialize
            // ending such a session is the start job's refused token, SessionTests.)
            session.AuthenticationToken = "refused-token";
            // IsSessionValid checks only the token held locally, so the refused token still counts
            // as valid.
            Assert.True(session.IsSessionValid());
            Assert.False(app.Run(session.IsSessionActive));

            // Any other API failure in Initialize reaches the caller and keeps the token.
            session.AuthenticationToken = token;
            session.CurrentUser = null;
            session.UserId = "no-such-user";
            // With no CurrentUser and an unknown UserId, Initialize's user lookup fails with 404,
            // and that failure leaves the token in place.
            var notFound = Assert.ThrowsAny<ApiException>(() => app.Run(() => session.Initialize()));
            Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
            Assert.Equal(token, session.AuthenticationToken);

            // Asked to, it destroys the existing session: the token and the user go.
            session.UserId = "u-jones";
            // With the user id restored, Initialize succeeds and the session stays valid.
            app.Run(() => session.Initialize());
            Assert.True(session.IsSessionValid());
            app.Run(() => session.Initialize(destroyExistingSession: true));
            Assert.Null(session.AuthenticationToken);
            Assert.False(session.IsSessionValid());
        }
    }
}
