/*
 * Runs a search and shows its results grouped by location hierarchy, with groups that can be
 * collapsed and expanded. PerformSearchAsync stores the caller's request, widens a copy of it
 * (descendant groups added, default entity models filled in), sends that copy to the search
 * service, and rebuilds the grouped collections. Two parallel collections are kept: the bound one,
 * whose groups are emptied on collapse, and a detached copy of each group used to refill it on
 * expand. RefreshSearchCommand and SaveSearchAsync both work on the request stored by the last
 * PerformSearchAsync call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Lanvetix.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Models.Search;
using EvdaTo.Mobile.Services;
using SearchRequest = EvdaTo.Mobile.Models.Search.SearchRequest;

namespace EvdaTo.Mobile.ViewModels
{
    public class SearchResultsViewModel : BaseViewModel
    {
        private readonly IEntityModelService entityModelService;
        private readonly IGroupService groupService;
        private readonly ILocationHierarchyService locationHierarchyService;
        private readonly ILocationService locationService;
        private readonly ISearchService searchService;

        private ObservableCollection<EntitySearchResultsGroup> groupedEntitySearchResults;
        /// <summary>
        /// Detached copies of the displayed groups, matched by hierarchy name in
        /// OnGroupHeaderTapped to restore a group's items after it was cleared.
        /// </summary>
        private ObservableCollection<EntitySearchResultsGroup> allGroupedEntitySearchResults;

        private SearchRequest searchRequest;
        private string noResultsMessage;
        private string searchText;

        public SearchResultsViewModel()
        {
            entityModelService = DependencyService.Get<IEntityModelService>();
            groupService = DependencyService.Get<IGroupService>();
            locationHierarchyService = DependencyService.Get<ILocationHierarchyService>();
            locationService = DependencyService.Get<ILocationService>();
            searchService = DependencyService.Get<ISearchService>();

            Title = "Search Results";
        }

        public INavigation Navigation { get; set; }

        /// <summary>
        /// Each read of these properties builds a new Command instance.
        /// </summary>
        public ICommand GroupHeaderTappedCommand { get { return new Command<EntitySearchResultsGroup>(e => OnGroupHeaderTapped(e)); } }
        public ICommand RefreshSearchCommand { get { return new Command(RefreshSearchAsync); } }

        /// <summary>
        /// Has no setter, so callers that change searchRequest raise its change notification by
        /// hand.
        /// </summary>
        public bool IsSavedSearch => searchRequest != null && searchRequest.SavedSearchId > 0;

        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        public string NoResultsMessage
        {
            get { return noResultsMessage; }
            set
            {
                noResultsMessage = value;
                OnPropertyChanged(nameof(NoResultsMessage));
            }
        }

        public ObservableCollection<EntitySearchResultsGroup> GroupedEntitySearchResults
        {
            get { return groupedEntitySearchResults; }
            set
            {
                groupedEntitySearchResults = value;
                OnPropertyChanged(nameof(GroupedEntitySearchResults));
            }
        }

        public async Task PerformSearchAsync(SearchRequest searchRequest)
        {
            // A null request returns before any state changes, so refreshing before the first
            // search does nothing.
            if (searchRequest == null) return;

            this.searchRequest = searchRequest;

            if (string.IsNullOrWhiteSpace(searchRequest.SearchText))
            {
                SearchText = null;
            }
            else
            {
                // Wraps the text for display, e.g. pump becomes 'pump'.
                SearchText = $"'{searchRequest.SearchText}'";
            }

            OnPropertyChanged(nameof(IsSavedSearch));

            // The loading dialog is disposed when the block ends, including when a service call
            // throws.
            using (UserDialogs.Instance.Loading())
            {
                // Only the widened copy is searched; this.searchRequest keeps the caller's groups
                // and model list, so a later save stores those rather than the expanded ones.
                var updatedSearchRequest = await UpdateGroupsAndModelsInSearchRequestAsync(searchRequest);
                var entitySearchResults = await searchService.SearchAsync(
                    updatedSearchRequest.SearchText,
                    updatedSearchRequest.LocationHierarchyId,
                    updatedSearchRequest.EntityModels,
                    updatedSearchRequest.Groups
                );

                NoResultsMessage = entitySearchResults.Count == 0 ? "No matching items." : null;
                await SetGroupedEntitySearchResultsAsync(entitySearchResults);
            }
        }

        public async Task SaveSearchAsync(string title)
        {
            var savedSearch = await searchService.SaveSearchAsync(title, searchRequest.SearchText, searchRequest.LocationHierarchyId, searchRequest.EntityModels, searchRequest.Groups);
            // Writing the id into the stored request makes IsSavedSearch true for the current
            // results.
            searchRequest.SavedSearchId = savedSearch.Id;
            OnPropertyChanged(nameof(IsSavedSearch));
            MessagingCenter.Send(this, MessagingCenterMessage.Search.SavedSearchCreated, savedSearch);
        }

        /// <summary>
        /// async void because Command takes a plain Action; it reruns the stored request.
        /// </summary>
        public async void RefreshSearchAsync()
        {
            await PerformSearchAsync(searchRequest);
        }

        private async Task<SearchRequest> UpdateGroupsAndModelsInSearchRequestAsync(SearchRequest searchRequest)
        {
            var searchRequestGroups = searchRequest.Groups;
            var searchRequestEntityModels = searchRequest.EntityModels;

            // Groups are widened only when some were chosen, e.g. [A] with descendants [B, C]
            // becomes [A, B, C]; Distinct drops repeats using the element type's equality.
            if (searchRequestGroups.Count > 0)
            {
                var descendantGroups = await groupService.GetDescendantGroupsAsync(
                                                               searchRequestGroups.Select(g => g.Id).ToList(),
                                                               searchRequest.LocationHierarchyId
                                                             );

                searchRequestGroups = searchRequest.Groups.Concat(descendantGroups).Distinct().ToList();
            }

            // An empty model list is replaced by all search-area, editable and edit-read-only
            // models from hierarchies accessible from the starting hierarchy.
            if (searchRequestEntityModels.Count == 0)
            {
                searchRequestEntityModels = await GetAvailableEntityModelsAsync(searchRequest.LocationHierarchyId);
            }

            return new SearchRequest
            {
                SearchText = searchRequest.SearchText,
                LocationHierarchyId = searchRequest.LocationHierarchyId,
                EntityModels = searchRequestEntityModels,
                Groups = searchRequestGroups,
                SavedSearchId = searchRequest.SavedSearchId
            };
        }

        private async Task<List<EntityModel>> GetAvailableEntityModelsAsync(string startingLocationHierarchyId)
        {
            var accessibleLocationHierarchies = await locationHierarchyService.GetAccessibleLocationHierarchiesAsync(startingLocationHierarchyId, true);
            var accessibleLocationHierarchyIds = accessibleLocationHierarchies.Select(lh => lh.Id);

            // list of EntityModel objects of type SearchArea, Editable, or EditReadOnly
            var availableEntityModels = (await entityModelService.GetEntityModelsAsync(true)).Where(em =>
                                        em.ModelType == EntityModelType.SearchArea
                                        ||
                                        em.ModelType == EntityModelType.Editable
                                        ||
                                        em.ModelType == EntityModelType.EditReadOnly
                                      ).ToList();

            // Keeps only models whose hierarchy id is among the accessible ones.
            return availableEntityModels.Where(em => accessibleLocationHierarchyIds.Contains(em.LocationHierarchyId)).ToList();
        }

        private async Task SetGroupedEntitySearchResultsAsync(List<EntitySearchResult> entitySearchResults)
        {
            // Both collections are reset before the early return so an empty or null result clears
            // earlier results.
            GroupedEntitySearchResults = new ObservableCollection<EntitySearchResultsGroup>();
            allGroupedEntitySearchResults = new ObservableCollection<EntitySearchResultsGroup>();

            if (entitySearchResults == null || entitySearchResults.Count == 0) return;

            var availableLocations = await locationService.GetLocationsAsync();
            // Results with no location field holding a non-empty value; results whose
            // ReferencedFields is null match neither this filter nor the located one below, so
            // they are never shown.
            var resultsWithNoLocation = entitySearchResults.Where(e => e.ReferencedFields != null && !e.ReferencedFields.Any(f => f.Descriptor == Descriptor.Location && !string.IsNullOrEmpty(f.Value?.ToString()))).ToList();
            var accessibleLocationHierarchies = await locationHierarchyService.GetLocationHierarchiesAsync(true);

            foreach (var locationHierarchy in accessibleLocationHierarchies)
            {
                // Unlocated results fall into the group of their own hierarchy id.
                var locationHierarchyResults = resultsWithNoLocation.Where(e => e.LocationHierarchyId == locationHierarchy.Id).OrderBy(e => e.Name).ToList();
                var locationHierarchyLocations = availableLocations.Where(l => l.LocationHierarchyId == locationHierarchy.Id).ToList();

                if (locationHierarchyLocations.Count > 0)
                {
                    var locationIds = locationHierarchyLocations.Select(l => l.Id).ToList();
                    // Located results join the hierarchy that owns the referenced location,
                    // comparing ids as strings; a result that references locations in two
                    // hierarchies appears in both groups.
                    var resultsWithLocation = entitySearchResults.Where(e => e.ReferencedFields != null && e.ReferencedFields.Any(f => f.Descriptor == Descriptor.Location && f.Value != null && locationIds.Contains(f.Value.ToString())));

                    // Merged lists are sorted by name again so located and unlocated items
                    // interleave.
                    locationHierarchyResults = locationHierarchyResults.Concat(resultsWithLocation).OrderBy(e => e.Name).ToList();
                }

                // Hierarchies with no matching results get no group at all.
                if (locationHierarchyResults.Count > 0)
                {
                    var resultsGroup = new EntitySearchResultsGroup
                    {
                        LocationHierarchy = locationHierarchy.Name,
                        IsExpanded = true,
                        IsCollapsed = false
                    };

                    foreach (var searchResult in locationHierarchyResults)
                    {
                        resultsGroup.Add(searchResult);
                    }

                    GroupedEntitySearchResults.Add(resultsGroup);

                    // The JSON round trip gives a separate object, so clearing the displayed group
                    // on collapse leaves this copy intact; Json.NET writes a collection type as a
                    // plain array, so the hierarchy name and flag are set again by hand.
                    var fullResultsGroup = JsonConvert.DeserializeObject<EntitySearchResultsGroup>(JsonConvert.SerializeObject(resultsGroup));
                    fullResultsGroup.LocationHierarchy = locationHierarchy.Name;
                    fullResultsGroup.IsExpanded = true;

                    allGroupedEntitySearchResults.Add(fullResultsGroup);
                }
            }
        }

        private void OnGroupHeaderTapped(EntitySearchResultsGroup resultsGroup)
        {
            // Both flags are flipped together, so they stay opposite to each other.
            resultsGroup.IsCollapsed = !resultsGroup.IsCollapsed;
            resultsGroup.IsExpanded = !resultsGroup.IsExpanded;

            if (resultsGroup.IsCollapsed)
            {
                // Collapsing removes the items from the bound group; expanding refills it from the
                // copy with the same hierarchy name, taking the first match.
                resultsGroup.Clear();
            }
            else
            {
                var fullResultsGroup = allGroupedEntitySearchResults.FirstOrDefault(e => e.LocationHierarchy == resultsGroup.LocationHierarchy);
                foreach (var searchResult in fullResultsGroup)
                {
                    resultsGroup.Add(searchResult);
                }
            }
        }
    }
}
