/*
 * Holds the search form's state and connects the search pickers, the results page and the saved
 * searches page. On construction it loads the accessible location hierarchies, selects the user's
 * own hierarchy and loads the recent searches. The item type and group pickers are filled from the
 * current selection and answer through MessagingCenter; only the picker instance this view model
 * opened last is listened to. Running a new search stores a recent search before the results page
 * is pushed. Messages about saved searches keep the recent searches' links to them up to date.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Lanvetix.Models;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Models.Search;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.Views;
using Xamarin.Forms;
using SearchRequest = EvdaTo.Mobile.Models.Search.SearchRequest;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// View model for the search form: search text, location hierarchy, item types and groups,
    /// the user's recent searches and the way to the saved ones.
    /// </summary>
    public class SearchViewModel : BaseViewModel
    {
        private readonly IEntityModelService entityModelService;
        private readonly IGroupService groupService;
        private readonly ILocationHierarchyService locationHierarchyService;
        private readonly ISearchService searchService;
        private readonly ISessionService sessionService;

        private ObservableCollection<LocationHierarchy> locationHierarchies;
        private ObservableCollection<RecentSearch> recentSearches;
        private LocationHierarchy selectedLocationHierarchy;
        private string searchText;
        /// <summary>
        /// Start empty rather than null, so the pickers and the search request can read them before
        /// anything is chosen.
        /// </summary>
        private List<EntityModel> selectedEntityModels = new List<EntityModel>();
        private List<Group> selectedGroups = new List<Group>();
        /// <summary>
        /// The pickers this page opened last; message senders are compared with these.
        /// </summary>
        private EntityModelSelectionViewModel entityModelSelectionViewModel;
        private GroupSelectionViewModel groupSelectionViewModel;

        public SearchViewModel()
        {
            entityModelService = DependencyService.Get<IEntityModelService>();
            groupService = DependencyService.Get<IGroupService>();
            locationHierarchyService = DependencyService.Get<ILocationHierarchyService>();
            searchService = DependencyService.Get<ISearchService>();
            sessionService = DependencyService.Get<ISessionService>();

            Title = "Search";

            // Only the pickers this page opened hand their choice back here; the map search's
            // pickers send the same messages.
            MessagingCenter.Subscribe<EntityModelSelectionViewModel, List<EntityModel>>(this, MessagingCenterMessage.Search.EntityModelsSelected,
                (sender, entityModels) =>
                {
                    // The picker's list replaces the earlier choice outright; the two are not
                    // merged.
                    if (sender == entityModelSelectionViewModel) selectedEntityModels = entityModels;
                });

            MessagingCenter.Subscribe<GroupSelectionViewModel, List<Group>>(this, MessagingCenterMessage.Search.GroupsSelected,
                (sender, groups) =>
                {
                    if (sender == groupSelectionViewModel) selectedGroups = groups;
                });

            // Saving a search links the latest recent search to it; deleting one unlinks them.
            MessagingCenter.Subscribe<SearchResultsViewModel, SavedSearch>(this, MessagingCenterMessage.Search.SavedSearchCreated,
                async (sender, savedSearch) =>
                {
                    // The link is made first and the list reloaded after it, so the refreshed list
                    // shows the link.
                    await searchService.SetSavedSearchIdOnLatestRecentSearchAsync(savedSearch.Id);
                    await RefreshRecentSearchesAsync();
                });

            MessagingCenter.Subscribe<SavedSearchesViewModel, SavedSearch>(this, MessagingCenterMessage.Search.SavedSearchDeleted,
                async (sender, savedSearch) =>
                {
                    await searchService.RemoveSavedSearchIdOnRecentSearchesAsync(savedSearch.Id);
                    await RefreshRecentSearchesAsync();
                });

            // A saved search that runs counts as a recent search, linked to it.
            MessagingCenter.Subscribe<SavedSearchesViewModel, SearchRequest>(this, MessagingCenterMessage.Search.SavedSearchSelected,
                async (sender, searchRequest) =>
                {
                    // The new recent row keeps the request's SavedSearchId, which links it to the
                    // saved search. This handler only records the search and reloads the list; it
                    // does not open results.
                    await searchService.CreateRecentSearchAsync(searchRequest);
                    await RefreshRecentSearchesAsync();
                });

            // Not awaited: the constructor returns before the lists are filled.
            LoadDataAsync();
        }

        public INavigation Navigation { get; set; }

        public ICommand SelectEntityModelsCommand => new Command(async () => await OnSelectEntityModelsClickedAsync());

        public ICommand SelectGroupsCommand => new Command(async () => await OnSelectGroupsClickedAsync());

        public ICommand SearchCommand => new Command(async () => await OnSearchClickedAsync());

        public ICommand SavedSearchesCommand => new Command(async () => await Navigation.PushAsync(new SavedSearchesPage()));

        public ICommand RecentSearchSelectedCommand => new Command<RecentSearch>(async r => await OnRecentSearchSelectedAsync(r));

        public ICommand DeleteRecentSearchCommand => new Command<RecentSearch>(async r => await OnDeleteRecentSearchClickedAsync(r));

        public string SearchText
        {
            get => searchText;
            set => SetProperty(ref searchText, value);
        }

        public ObservableCollection<LocationHierarchy> LocationHierarchies
        {
            get => locationHierarchies;
            set => SetProperty(ref locationHierarchies, value);
        }

        public LocationHierarchy SelectedLocationHierarchy
        {
            get => selectedLocationHierarchy;
            set => SetProperty(ref selectedLocationHierarchy, value);
        }

        public ObservableCollection<RecentSearch> RecentSearches
        {
            get => recentSearches;
            set => SetProperty(ref recentSearches, value);
        }

        public async Task RefreshRecentSearchesAsync()
        {
            // Replaces the whole collection, so the view binds to it again; deleting a single
            // entry removes it from the current collection instead.
            RecentSearches = new ObservableCollection<RecentSearch>(await searchService.GetRecentSearchesAsync());
        }

        private async void LoadDataAsync()
        {
            try
            {
                // Called here without arguments; GetAvailableEntityModelsAsync calls it with the
                // chosen hierarchy's id and true.
                var accessibleLocationHierarchies = await locationHierarchyService.GetAccessibleLocationHierarchiesAsync();
                LocationHierarchies = new ObservableCollection<LocationHierarchy>(accessibleLocationHierarchies);

                // The user's own location hierarchy is chosen first.
                var defaultLocationHierarchyId = sessionService.CurrentUser.UserCustomer.LocationHierarchyId;
                // Falls back to the first accessible hierarchy when the user's own is not in the
                // list, and gives null when the list is empty.
                SelectedLocationHierarchy = accessibleLocationHierarchies.FirstOrDefault(lh => lh.Id == defaultLocationHierarchyId) ?? accessibleLocationHierarchies.FirstOrDefault();

                // Recent searches load only after the hierarchies do, so a failure above skips
                // them as well.
                await RefreshRecentSearchesAsync();
            }
            catch (Exception ex)
            {
                // A failed load (e.g. no network) is shown instead of crashing the app.
                DependencyService.Get<IToastService>().ShowLongMessage(Title, ex.Message, false);
            }
        }

        /// <summary>
        /// The item types a search can look for: searchable model types of the hierarchies
        /// accessible from the chosen one.
        /// </summary>
        private async Task<List<EntityModel>> GetAvailableEntityModelsAsync()
        {
            // With no hierarchy chosen, null is passed as the id.
            var accessibleLocationHierarchyIds = (await locationHierarchyService.GetAccessibleLocationHierarchiesAsync(SelectedLocationHierarchy?.Id, true)).Select(lh => lh.Id).ToList();

            // Keeps types whose ModelType is SearchArea, Editable or EditReadOnly and whose
            // hierarchy is among the accessible ids, then sorts them by name.
            return (await entityModelService.GetEntityModelsAsync(true))
                .Where(em => (em.ModelType == EntityModelType.SearchArea || em.ModelType == EntityModelType.Editable || em.ModelType == EntityModelType.EditReadOnly)
                             && accessibleLocationHierarchyIds.Contains(em.LocationHierarchyId))
                .OrderBy(em => em.Name)
                .ToList();
        }

        private async Task OnSelectEntityModelsClickedAsync()
        {
            var entityModelSelectionPage = new EntityModelSelectionPage();
            // Kept so the EntityModelsSelected handler can recognise this picker as the sender.
            // Opening a new picker replaces it, so answers from an older one are ignored.
            entityModelSelectionViewModel = (EntityModelSelectionViewModel)entityModelSelectionPage.BindingContext;

            // Entries chosen before are shown selected again.
            entityModelSelectionViewModel.EntityModels = new ObservableCollection<SelectableData<EntityModel>>((await GetAvailableEntityModelsAsync()).Select(item =>
                new SelectableData<EntityModel>(item, selectedEntityModels.Any(em => em.Id == item.Id), entityModelSelectionViewModel.SelectableDataTappedCommand)));

            // Pushed modally only after its list has been filled.
            await Navigation.PushModalAsync(entityModelSelectionPage);
        }

        private async Task OnSelectGroupsClickedAsync()
        {
            var groupSelectionPage = new GroupSelectionPage();
            // Kept for the same sender check in the GroupsSelected handler.
            groupSelectionViewModel = (GroupSelectionViewModel)groupSelectionPage.BindingContext;

            // Groups of the chosen hierarchy that allow the chosen item types; with none chosen,
            // any type.
            var groups = await groupService.FilterGroupsAsync(await groupService.GetGroupsAsync(true), SelectedLocationHierarchy?.Id, selectedEntityModels.Select(em => em.Id).ToList());

            // Sorted by name, with groups chosen before pre-selected by id.
            groupSelectionViewModel.Groups = new ObservableCollection<SelectableData<Group>>(groups.OrderBy(g => g.Name).Select(item =>
                new SelectableData<Group>(item, selectedGroups.Any(g => g.Id == item.Id), groupSelectionViewModel.SelectableDataTappedCommand)));

            await Navigation.PushModalAsync(groupSelectionPage);
        }

        private async Task OnSearchClickedAsync()
        {
            // ToList copies the chosen lists, so later picker choices do not change this request.
            var searchRequest = new SearchRequest
            {
                SearchText = SearchText,
                LocationHierarchyId = SelectedLocationHierarchy?.Id,
                EntityModels = selectedEntityModels.ToList(),
                Groups = selectedGroups.ToList()
            };

            // The search is stored and the list refreshed before the results page opens.
            await searchService.CreateRecentSearchAsync(searchRequest);
            await RefreshRecentSearchesAsync();
            await ShowSearchResultsAsync(searchRequest);
        }

        private async Task OnRecentSearchSelectedAsync(RecentSearch recentSearch)
        {
            // The kept ids are resolved against the current lists; ones no longer found are
            // dropped.
            var entityModelIds = recentSearch.EntityModels.Select(em => em.EntityModelId).ToList();
            var groupIds = recentSearch.Groups.Select(g => g.GroupId).ToList();

            // Empty id lists skip the server calls and give empty lists. For example, ids [x, y]
            // where only x still exists give a request with one item type. SavedSearchId carries
            // over, which keeps the link. Running a recent search again does not store a new
            // recent row.
            var searchRequest = new SearchRequest
            {
                SearchText = recentSearch.SearchText,
                LocationHierarchyId = recentSearch.LocationHierarchyId,
                EntityModels = entityModelIds.Count == 0 ? new List<EntityModel>() : (await entityModelService.GetEntityModelsAsync(true)).Where(em => entityModelIds.Contains(em.Id)).ToList(),
                Groups = groupIds.Count == 0 ? new List<Group>() : (await groupService.GetGroupsAsync(true)).Where(g => groupIds.Contains(g.Id)).ToList(),
                SavedSearchId = recentSearch.SavedSearchId
            };

            await ShowSearchResultsAsync(searchRequest);
        }

        private async Task OnDeleteRecentSearchClickedAsync(RecentSearch recentSearch)
        {
            // The row leaves the shown list only after the local delete has completed.
            await searchService.DeleteRecentSearchAsync(recentSearch.Id);
            // Removed from the current collection rather than reloading the whole list.
            RecentSearches.Remove(recentSearch);
        }

        private async Task ShowSearchResultsAsync(SearchRequest searchRequest)
        {
            var searchResultsPage = new SearchResultsPage();
            // The results page is pushed first and the search runs after, so the page is already
            // showing while the results load.
            await Navigation.PushAsync(searchResultsPage);
            await ((SearchResultsViewModel)searchResultsPage.BindingContext).PerformSearchAsync(searchRequest);
        }
    }
}
