/*
 * Lists saved searches and turns a selected one into a SearchRequest that opens a results page.
 * The constructor starts loading entity models and groups, and a selection awaits that load before
 * matching the saved search's stored ids against the loaded lists. Deletion removes the search
 * through the search service, removes it from the bound collection and broadcasts
 * SavedSearchDeleted. SavedSearches stays null until RefreshSavedSearchesAsync is called, and
 * Navigation must be set before a search is selected.
 */
namespace EvdaTo.Mobile.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Xamarin.Forms;

    using Lanvetix.Models;

    using EvdaTo.Mobile.Models;
    using EvdaTo.Mobile.Models.Search;
    using EvdaTo.Mobile.Services;
    using EvdaTo.Mobile.Views;
    using SearchRequest = EvdaTo.Mobile.Models.Search.SearchRequest;

    public class SavedSearchesViewModel : BaseViewModel
    {
        private readonly IEntityModelService entityModelService;
        private readonly IGroupService groupService;
        private readonly ISearchService searchService;

        private List<EntityModel> availableEntityModels;
        private List<Group> availableGroups;
        private ObservableCollection<SavedSearch> savedSearches;
        /// <summary>
        /// Awaiting a finished Task returns at once, so every selection after the first load
        /// completes proceeds without reloading.
        /// </summary>
        private readonly Task loadData;

        public SavedSearchesViewModel()
        {
            searchService = DependencyService.Get<ISearchService>();
            entityModelService = DependencyService.Get<IEntityModelService>();
            groupService = DependencyService.Get<IGroupService>();

            Title = "Saved Searches";

            // Runs without being awaited; a saved search picked before both loads complete waits
            // for them.
            loadData = LoadDataAsync();
        }

        public INavigation Navigation { get; set; }

        public ICommand SavedSearchSelectedCommand
        {
            get => new Command<SavedSearch>(async (savedSearch) =>
            {
                await OnSavedSearchSelected(savedSearch);
            });
        }

        public ICommand DeleteSavedSearchCommand
        {
            get => new Command<SavedSearch>(async (savedSearch) =>
            {
                await OnDeleteSavedSearchClicked(savedSearch);
            });
        }

        public ObservableCollection<SavedSearch> SavedSearches
        {
            get => savedSearches;

            set
            {
                savedSearches = value;

                OnPropertyChanged("SavedSearches");
            }
        }

        public async Task RefreshSavedSearchesAsync()
        {
            var savedSearches = await searchService.GetSavedSearchesAsync();

            SavedSearches = new ObservableCollection<SavedSearch>(savedSearches);
        }

        /// <summary>
        /// The service delete runs first; if it throws, the bound collection is left unchanged and
        /// no message is sent. SavedSearches must already be loaded for the Remove call.
        /// </summary>
        private async Task OnDeleteSavedSearchClicked(SavedSearch savedSearch)
        {
            // Delete the saved search from the database
            await searchService.DeleteSavedSearchAsync(savedSearch.Id);

            // Delete it from the frontend collection
            SavedSearches.Remove(savedSearch);

            MessagingCenter.Send(this, MessagingCenterMessage.Search.SavedSearchDeleted, savedSearch);
        }

        private async Task LoadDataAsync()
        {
            try
            {
                // The loads run one after the other. If the entity-model load fails, the group
                // load is never attempted and both lists end up empty; if only the group load
                // fails, the loaded entity models are kept.
                availableEntityModels = await entityModelService.GetEntityModelsAsync(true);

                availableGroups = await groupService.GetGroupsAsync(true);
            }
            catch (Exception ex)
            {
                // A failed load (e.g. no network) is shown instead of crashing the app; what did
                // not load stays empty.
                availableEntityModels ??= new List<EntityModel>();
                availableGroups ??= new List<Group>();
                DependencyService.Get<IToastService>().ShowLongMessage(Title, ex.Message, false);
            }
        }

        private async Task OnSavedSearchSelected(SavedSearch savedSearch)
        {
            // Waits for the constructor's load. Because LoadDataAsync catches its own errors, this
            // await does not throw for a failed load; it leaves empty lists instead.
            await loadData;

            // Get the entity models referenced by the saved search.
            var selectedEntityModelIds = savedSearch.EntityModels.Select(em => em.EntityModelId);

            // Ids with no match in the loaded lists are dropped silently. For example, a saved
            // search naming entity models 4 and 9 when only 4 was loaded builds a request with one
            // entity model.
            var entityModels = availableEntityModels.Where(em => selectedEntityModelIds.Contains(em.Id)).ToList();

            var selectedGroupIds = savedSearch.Groups.Select(g => g.GroupId);

            var groups = availableGroups.Where(g => selectedGroupIds.Contains(g.Id)).ToList();

            var searchRequest = new SearchRequest
            {
                SearchText = savedSearch.SearchText,
                LocationHierarchyId = savedSearch.LocationHierarchyId,
                EntityModels = entityModels,
                Groups = groups,
                SavedSearchId = savedSearch.Id
            };

            // Subscribers receive the request before the results page is pushed.
            MessagingCenter.Send(this, MessagingCenterMessage.Search.SavedSearchSelected, searchRequest);

            var searchResultsPage = new SearchResultsPage();

            // The results page is shown first, and the search then runs on its view model with the
            // same request.
            await Navigation.PushAsync(searchResultsPage);

            await ((SearchResultsViewModel)searchResultsPage.BindingContext).PerformSearchAsync(searchRequest);
        }
    }
}
