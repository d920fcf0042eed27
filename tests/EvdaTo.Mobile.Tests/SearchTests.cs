/*
 * Drives the app's search screens end to end through AppHarness. Each test signs a user in, opens
 * the search page from the menu, enters text, taps Search and reads the SearchResultsViewModel
 * that the results page binds to. The helpers at the bottom do every read of view-model state
 * inside app.Run and every wait inside WaitFor or WaitUntil, because the view models change away
 * from the test thread. Groups flattens the grouped results into "hierarchy: name, name" strings,
 * so one assertion checks grouping and order together. Back pops the visible page and waits for it
 * to leave before the next tap.
 */
using Acr.UserDialogs;
using Android;
using MonkeyCache.FileStore;
using EvdaTo.Mobile.Models.Search;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.ViewModels;
using EvdaTo.Mobile.Views;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Tests
{
    /// <summary>
    /// Search (issue 6): jjones of North Medical Center searches the server stand-in's seed, whose
    /// pumps lie on East Floor 1 (1001, 1002), East Floor 2 (2001) and West Floor 1 (3001), each
    /// in a child group of Pumps.
    /// </summary>
    public class SearchTests
    {
        #region Jobs

        [Fact]
        public void Search_GroupsByHierarchySortedByName_GroupsCollapse_NoResultsMessage_RefreshRunsAgain()
        {
            using var app = OpenSearch();

            var results = Search(app, "pump");
            // Groups follow the flattened hierarchy order and items within a group are sorted by
            // name; a null NoResultsMessage means the empty-results text is not set.
            Assert.Equal(new[] { "East Floor 1: Pump 1001, Pump 1002", "East Floor 2: Pump 2001", "West Floor 1: Pump 3001" }, Groups(app, results));
            Assert.Null(app.Run(() => results.NoResultsMessage));

            // The group is captured before the tap so its IsCollapsed and IsExpanded flags can be
            // read afterwards. A collapsed group keeps its header but yields no items, which gives
            // the string "East Floor 1: ".
            var eastFloor1 = app.Run(() => results.GroupedEntitySearchResults[0]);
            app.Tap("East Floor 1");
            Assert.Equal(new[] { "East Floor 1: ", "East Floor 2: Pump 2001", "West Floor 1: Pump 3001" }, Groups(app, results));
            Assert.True(app.Run(() => eastFloor1.IsCollapsed && !eastFloor1.IsExpanded));
            app.Tap("East Floor 1");
            Assert.Equal("East Floor 1: Pump 1001, Pump 1002", Groups(app, results)[0]);

            // Refresh searches again: a new search runs and the collapsed group comes back full.
            app.Tap("East Floor 1");
            // The count is read before the refresh so the wait below can tell a new loading dialog
            // from an earlier one. Waiting on !IsLoading alone could pass before the refresh had
            // begun.
            var shown = UserDialogs.LoadingShownCount;
            // The ListView's pull-to-refresh command is executed directly, on the main thread.
            app.Run(() => app.Find<ListView>().RefreshCommand.Execute(null));
            app.WaitUntil(() => UserDialogs.LoadingShownCount > shown && !UserDialogs.IsLoading, "the refresh");
            Assert.Equal("East Floor 1: Pump 1001, Pump 1002", Groups(app, results)[0]);

            Back(app);
            // Text that matches nothing yields an empty group list, and the page shows the "No
            // matching items." label instead.
            results = Search(app, "zzz");
            Assert.Empty(Groups(app, results));
            Assert.NotNull(app.Find<Label>("No matching items."));
        }

        [Fact]
        public void Pickers_AllTogglesEvery_TapTogglesOne_DoneHandsChoiceBack_ReopenShowsIt()
        {
            using var app = OpenSearch();

            app.Tap("Display");
            var types = (EntityModelSelectionViewModel)app.WaitFor<EntityModelSelectionPage>().BindingContext;
            // The type picker lists the searchable item types by name, with none selected at
            // first; the first ALL tap selects every entry and the second clears them all.
            Assert.Equal(new[] { "Infusion Pumps", "Staff Badges", "West Beds", "Wheelchairs" }, app.Run(() => types.EntityModels.Select(e => e.Data.Name).ToArray()));
            app.Tap("ALL");
            Assert.True(app.Run(() => types.IsAllSelected && types.EntityModels.All(e => e.IsSelected)));
            app.Tap("ALL");
            Assert.False(app.Run(() => types.IsAllSelected || types.EntityModels.Any(e => e.IsSelected)));
            // Tapping one entry toggles only that entry and leaves the others unselected.
            app.Tap("Wheelchairs");
            Assert.Equal(new[] { "Wheelchairs" }, Selected(app, types.EntityModels));
            app.Tap("Done");
            app.WaitFor<SearchPage>();

            app.Tap("Display");
            types = (EntityModelSelectionViewModel)app.WaitFor<EntityModelSelectionPage>().BindingContext;
            Assert.Equal(new[] { "Wheelchairs" }, Selected(app, types.EntityModels));
            app.Tap("Done");
            app.WaitFor<SearchPage>();

            // Only the groups that allow wheelchairs are offered.
            app.Tap("Groups");
            // With Wheelchairs as the only chosen type, the group picker filters its list to the
            // groups that admit that type.
            var groups = (GroupSelectionViewModel)app.WaitFor<GroupSelectionPage>().BindingContext;
            Assert.Equal(new[] { "All Equipment", "Wheelchairs" }, app.Run(() => groups.Groups.Select(g => g.Data.Name).ToArray()));
            app.Tap("All Equipment");
            app.Tap("Done");
            app.WaitFor<SearchPage>();
            app.Tap("Groups");
            groups = (GroupSelectionViewModel)app.WaitFor<GroupSelectionPage>().BindingContext;
            Assert.Equal(new[] { "All Equipment" }, Selected(app, groups.Groups));
            app.Tap("Done");

            // The wheelchairs lie only in Wheelchairs, a child group of All Equipment.
            var results = Search(app, null);
            // Null text leaves the text filter empty, so only the chosen type and group narrow the
            // search. East Tower comes before East Floor 1 because groups follow the flattened
            // hierarchy order, parent before child.
            Assert.Equal(new[] { "East Tower: Wheelchair B", "East Floor 1: Wheelchair A" }, Groups(app, results));
        }

        [Fact]
        public void RecentSearches_KeptNewestFirst_RunAgainOnTap_Deleted()
        {
            using var app = OpenSearch();
            // Each search is followed by Back, and the search page records it as a recent search.
            Search(app, "pump");
            Back(app);
            Search(app, "chair");
            Back(app);

            var search = (SearchViewModel)app.Page.BindingContext;
            // The recent list fills asynchronously after the return, so the test waits for the
            // count before reading the order; newest first puts "chair" ahead of "pump".
            app.WaitUntil(() => search.RecentSearches.Count == 2, "two recent searches");
            Assert.Equal(new[] { "chair", "pump" }, app.Run(() => search.RecentSearches.Select(r => r.SearchText).ToArray()));

            // Tapping a recent search runs it again and opens the results page; "pump" gives the
            // same three groups as the first test.
            app.Tap("pump");
            var results = Results(app);
            Assert.Equal(3, Groups(app, results).Length);
            Back(app);

            // Every row has its own Delete button, so the right one is found through its
            // BindingContext, the RecentSearch of that row.
            app.Tap(app.FindAll<Button>("Delete").First(b => ((RecentSearch)b.BindingContext).SearchText == "chair"));
            app.WaitUntil(() => search.RecentSearches.Count == 1, "the deletion");

            // Kept on the phone: the next start still lists it.
            app.Restart();
            search = OpenSearchPage(app);
            // RecentSearches can be null while the page loads after the restart, so the wait uses
            // ?. and compares with true.
            app.WaitUntil(() => search.RecentSearches?.Select(r => r.SearchText).SequenceEqual(new[] { "pump" }) == true, "the kept search");
        }

        [Fact]
        public void SavedSearches_SaveUnderTitle_LinksLatestRecent_ListRunDelete_ClearAll()
        {
            using var app = OpenSearch();
            Search(app, "chair");
            Back(app);
            var results = Search(app, "pump");

            // A cancelled prompt saves nothing.
            app.Tap("Save Search");
            // Answering Cancel on the title prompt leaves the results unsaved.
            app.Answer("Cancel");
            Assert.False(app.Run(() => results.IsSavedSearch));

            app.Tap("Save Search");
            Prompt().Enter("Pumps");
            app.WaitUntil(() => results.IsSavedSearch, "the save");
            // Once the search is saved, the Save Search button is hidden.
            Assert.False(app.Run(() => app.Find<Button>("Save Search").IsVisible));
            Back(app);

            // Only the latest recent search is linked to it.
            var search = (SearchViewModel)app.Page.BindingContext;
            // Recent searches are listed newest first, so true then false means the latest "pump"
            // search was linked and the older "chair" search was not.
            app.WaitUntil(() => search.RecentSearches.Select(r => r.IsSaved).SequenceEqual(new[] { true, false }), "the link");

            app.Tap("Saved Searches");
            var saved = (SavedSearchesViewModel)app.WaitFor<SavedSearchesPage>().BindingContext;
            // SavedSearches stays null until the page has loaded it, hence the ?. in the wait.
            app.WaitUntil(() => saved.SavedSearches?.Count == 1, "the saved search");
            app.Tap("Pumps");
            results = Results(app);
            Assert.True(app.Run(() => results.IsSavedSearch));
            Assert.Equal(3, Groups(app, results).Length);
            Back(app);

            // Running it counted as a recent search, linked to it; deleting unlinks them all.
            app.WaitFor<SavedSearchesPage>();
            app.Tap(app.FindAll<Button>("Delete").Single());
            app.WaitUntil(() => saved.SavedSearches.Count == 0, "the deletion");
            // Three recent searches remain: "chair", "pump" and the run from the saved list.
            app.WaitUntil(() => search.RecentSearches.Count == 3 && search.RecentSearches.All(r => !r.IsSaved), "unlinked recent searches");

            Back(app);
            Search(app, "chair");
            app.Tap("Save Search");
            Prompt().Enter("Chairs");
            Back(app);
            // Picked before the page has loaded the item types and groups, it runs all the same.
            var chairs = app.Run(() => DependencyService.Get<ISearchService>().GetSavedSearchesAsync()).GetAwaiter().GetResult().Single();
            app.Run(() =>
            {
                // EmptyAll clears MonkeyCache's file store. Opening the page and selecting run in
                // the same main-thread action, so the page has no cached item types or groups when
                // the command runs.
                Barrel.Current.EmptyAll();
                app.Tap("Saved Searches");
                ((SavedSearchesViewModel)app.Page.BindingContext).SavedSearchSelectedCommand.Execute(chairs);
            });
            results = Results(app);
            Assert.True(app.Run(() => results.IsSavedSearch));
            Back(app);
            saved = (SavedSearchesViewModel)app.WaitFor<SavedSearchesPage>().BindingContext;
            app.WaitUntil(() => saved.SavedSearches?.Count == 1, "the saved search");
            // Clear All asks for confirmation; Yes removes every saved search and unlinks every
            // recent search.
            app.Tap("Clear All");
            app.Answer("Yes");
            app.WaitUntil(() => saved.SavedSearches.Count == 0 && search.RecentSearches.All(r => !r.IsSaved), "everything cleared");
        }

        #endregion

        #region The rules the search rests on

        [Fact]
        public void SearchRules_NoTypesMeansSearchableTypes_ChosenGroupsIncludeDescendants()
        {
            using var app = OpenSearch();

            // Rooms, units, sites and visitors are not searchable types; badges, beds, pumps and
            // wheelchairs are.
            var results = Search(app, null);
            // Names are flattened across groups and sorted, so the assertion checks which items
            // are found, not how they are grouped.
            Assert.Equal(
                new[] { "Badge J. Jones", "Bed W-1", "Pump 1001", "Pump 1002", "Pump 2001", "Pump 3001", "Wheelchair A", "Wheelchair B" },
                app.Run(() => results.GroupedEntitySearchResults.SelectMany(g => g).Select(r => r.Name).OrderBy(n => n).ToArray()));
            // Chosen groups include their descendants: the pickers' search finds the wheelchairs,
            // which lie only in Wheelchairs, a child of the chosen All Equipment.
        }

        [Fact]
        public void SearchRules_HierarchyNarrowsTheSearch_RecentSearchesAreThisUsers()
        {
            using var app = OpenSearch();
            var search = (SearchViewModel)app.Page.BindingContext;
            // The hierarchies are listed flattened, each parent before its children, and the first
            // entry is selected by default.
            Assert.Equal(
                new[] { "North Campus", "East Tower", "East Floor 1", "East Floor 2", "West Wing", "West Floor 1" },
                app.Run(() => search.LocationHierarchies.Select(lh => lh.Name).ToArray()));
            Assert.Equal("North Campus", app.Run(() => search.SelectedLocationHierarchy.Name));

            // Choosing West Wing limits the search to it and its descendants, so only Pump 3001 on
            // West Floor 1 matches.
            app.Run(() => search.SelectedLocationHierarchy = search.LocationHierarchies.Single(lh => lh.Name == "West Wing"));
            var results = Search(app, "pump");
            Assert.Equal(new[] { "West Floor 1: Pump 3001" }, Groups(app, results));
            Back(app);

            app.OpenMenu();
            app.Tap("Logout");
            app.WaitFor<LoginPage>();
            app.PointAtServer();
            app.SignIn("ssmith", "Biomed#2026", "NORTH");
            search = OpenSearchPage(app);
            // The list is awaited as non-null first, so an empty result cannot be mistaken for one
            // that has not loaded yet; a second user of the same customer sees none of the first
            // user's searches.
            app.WaitUntil(() => search.RecentSearches != null, "the recent searches");
            Assert.Empty(app.Run(() => search.RecentSearches));
        }

        #endregion

        /// <summary>Signs jjones in and opens the search page from the menu.</summary>
        static AppHarness OpenSearch()
        {
            // The harness is returned undisposed; the calling test owns it and disposes it through
            // using.
            var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            OpenSearchPage(app);
            return app;
        }

        static SearchViewModel OpenSearchPage(AppHarness app)
        {
            // Sign-in finishes asynchronously, so the menu is opened only once the main page is on
            // screen.
            app.WaitFor<Page>(() => Phone.Screen is MainPage);
            app.OpenMenu();
            app.Tap("Search");
            var search = (SearchViewModel)app.WaitFor<SearchPage>().BindingContext;
            // The page counts as ready only when a location hierarchy has been selected, which
            // happens after the hierarchies load.
            app.WaitUntil(() => search.SelectedLocationHierarchy != null, "the location hierarchies");
            return search;
        }

        /// <summary>Types the text, taps Search and waits for the results.</summary>
        static SearchResultsViewModel Search(AppHarness app, string text)
        {
            app.WaitFor<SearchPage>();
            app.Enter("Type Item Name", text);
            // Single fails the test if more than one button labelled Search is found.
            app.Tap(app.FindAll<Button>("Search").Single());
            return Results(app);
        }

        static SearchResultsViewModel Results(AppHarness app)
        {
            var results = (SearchResultsViewModel)app.WaitFor<SearchResultsPage>().BindingContext;
            // Results are ready only when the grouped list is set and the loading dialog has
            // closed.
            app.WaitUntil(() => results.GroupedEntitySearchResults != null && !UserDialogs.IsLoading, "the results");
            return results;
        }

        static string[] Groups(AppHarness app, SearchResultsViewModel results) =>
            app.Run(() => results.GroupedEntitySearchResults.Select(g => $"{g.LocationHierarchy}: {string.Join(", ", g.Select(r => r.Name))}").ToArray());

        /// <summary>
        /// Returns the names of the selected entries in list order.
        /// </summary>
        static string[] Selected<T>(AppHarness app, IEnumerable<Models.SelectableData<T>> entries) where T : Lanvetix.Models.BaseModel =>
            app.Run(() => entries.Where(e => e.IsSelected).Select(e => e.Data.Name).ToArray());

        static void Back(AppHarness app)
        {
            // The page is captured before the pop because app.Page changes once the pop has
            // happened.
            var page = app.Page;
            app.Run(() => page.Navigation.PopAsync());
            app.WaitUntil(() => Phone.VisiblePage != page, "the previous page");
        }

        static Dialog Prompt() => Phone.WaitForDialog(AppHarness.Timeout);
    }
}
