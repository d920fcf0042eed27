/*
 * Drives the map search screen. The constructor subscribes to MessagingCenter messages from the
 * map, group and entity model selection view models to receive their choices. It then starts
 * loading maps, entity models and groups without awaiting, keeping the task in loadData. Every
 * command handler awaits that task first, so each sees either the loaded data or the empty
 * fallbacks. Search is enabled only once a map is chosen. Running it builds a
 * MapEntitySearchRequest from the text, the map, the entity models and the groups plus their
 * children, then opens FloorMapPage with that request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Lanvetix.Models;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.Views;
using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    public class MapSearchViewModel : BaseViewModel
    {
        private readonly IEntityModelService entityModelService;
        private readonly IGroupService groupService;
        private readonly IMapService mapService;
        private readonly ISessionService sessionService;

        /// <summary>
        /// LoadDataAsync fills these two lists. The selected lists start empty, and an empty entity
        /// model selection means "all" when searching.
        /// </summary>
        private List<EntityModel> availableEntityModels;
        private List<Lanvetix.Models.Group> availableGroups;
        private ObservableCollection<Map> availableMaps;
        private bool isSearchAllowed;
        private string searchText;
        private Map selectedMap;
        private List<EntityModel> selectedEntityModels = new List<EntityModel>();
        private List<Lanvetix.Models.Group> selectedGroups = new List<Lanvetix.Models.Group>();
        /// <summary>
        /// Awaiting this already-finished task returns at once, so repeated commands never reload
        /// the data.
        /// </summary>
        private readonly Task loadData;

        public MapSearchViewModel()
        {
            entityModelService = DependencyService.Get<IEntityModelService>();
            groupService = DependencyService.Get<IGroupService>();
            mapService = DependencyService.Get<IMapService>();
            sessionService = DependencyService.Get<ISessionService>();

            Title = "Search Maps";

            // The map id arrives as null when the user deselects. FirstOrDefault then yields a
            // null SelectedMap for a null or unknown id, and that null disables search.
            MessagingCenter.Subscribe<MapSelectionViewModel, string>(
                this,
                MessagingCenterMessage.Search.MapSelected,
                (mapViewModel, selectedMapId) =>
                {
                    SelectedMap = availableMaps.FirstOrDefault(m => m.Id == selectedMapId);
                    EvaluateIfSearchIsAllowed();
                });

            MessagingCenter.Subscribe<GroupSelectionViewModel, List<Lanvetix.Models.Group>>(this, MessagingCenterMessage.Search.GroupsSelected,
                (groupSelectionViewModel, selectedGroups) =>
                {
                    // The sender's list is stored by reference and replaces the previous selection
                    // as a whole.
                    this.selectedGroups = selectedGroups;
                });

            MessagingCenter.Subscribe<EntityModelSelectionViewModel, List<EntityModel>>(this, MessagingCenterMessage.Search.EntityModelsSelected,
                (entityModelSelectionViewModel, selectedEntityModels) =>
                {
                    this.selectedEntityModels = selectedEntityModels;
                });

            // Started without awaiting; a selection or search command run before loading ends waits
            // for it.
            loadData = LoadDataAsync();
        }

        /// <summary>
        /// The page must set this before any command runs, because every handler navigates through
        /// it.
        /// </summary>
        public INavigation Navigation { get; set; }

        /// <summary>
        /// Each read of these properties creates a new Command instance.
        /// </summary>
        public ICommand SelectMapCommand => new Command(async () => await OnSelectMapClickedAsync());

        public ICommand SelectEntityModelsCommand => new Command(async () => await OnSelectEntityModelsClickedAsync());

        public ICommand SelectGroupsCommand => new Command(async () => await OnSelectGroupsClickedAsync());

        public ICommand SearchCommand => new Command(async () => await OnSearchClickedAsync());

        public ObservableCollection<Map> AvailableMaps
        {
            get => availableMaps;
            set
            {
                availableMaps = value;
                OnPropertyChanged();
            }
        }

        public string SearchText
        {
            get => searchText;
            set
            {
                searchText = value;
                OnPropertyChanged();
                EvaluateIfSearchIsAllowed();
            }
        }

        public Map SelectedMap
        {
            get => selectedMap;
            set
            {
                selectedMap = value;
                OnPropertyChanged();
                EvaluateIfSearchIsAllowed();
            }
        }

        public bool IsSearchAllowed
        {
            get => isSearchAllowed;
            set
            {
                isSearchAllowed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only the map decides the result; a change to SearchText re-runs this check but cannot
        /// change its outcome.
        /// </summary>
        private void EvaluateIfSearchIsAllowed()
        {
            IsSearchAllowed = SelectedMap != null;
        }

        /// <summary>
        /// The steps run in order: maps first, then entity models filtered to Unit, Room and Site,
        /// then groups filtered by the user's default location hierarchy and the kept model ids. If
        /// a step throws, results already loaded are kept and the remaining lists fall back to
        /// empty ones.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                List<Map> maps = await mapService.GetMapsAsync();
                AvailableMaps = new ObservableCollection<Map>(maps);

                List<EntityModel> entityModels = await entityModelService.GetEntityModelsAsync(true);

                availableEntityModels = entityModels
                    .Where(em => em.ModelType == EntityModelType.Unit ||
                                 em.ModelType == EntityModelType.Room ||
                                 em.ModelType == EntityModelType.Site)
                    .ToList();

                var defaultLocationHierarchyId = sessionService.CurrentUser.UserCustomer.LocationHierarchyId;
                var groups = await groupService.GetGroupsAsync(true);

                // Each kept model's id is passed once, even if several models share it.
                var applicableEntityModelIds = availableEntityModels.Select(m => m.Id).Distinct().ToList();
                availableGroups =
                    await groupService.FilterGroupsAsync(groups, defaultLocationHierarchyId, applicableEntityModelIds);
            }
            catch (Exception ex)
            {
                // A failed load (e.g. no network) is shown instead of crashing the app; what did
                // not load stays empty.
                AvailableMaps ??= new ObservableCollection<Map>();
                availableEntityModels ??= new List<EntityModel>();
                availableGroups ??= new List<Lanvetix.Models.Group>();
                DependencyService.Get<IToastService>().ShowLongMessage(Title, ex.Message, false);
            }
        }

        private async Task OnSearchClickedAsync()
        {
            await loadData;

            // With no entity models chosen, the request covers every loaded Unit, Room and Site
            // model.
            var selectedEntityModels = (this.selectedEntityModels.Count > 0) ? this.selectedEntityModels : this.availableEntityModels;

            // Only direct children are added. For example, if A is selected and the loaded groups
            // include B (parent A) and C (parent B), the request holds A and B but not C.
            var childGroupsOfSelectedGroups = availableGroups.Where(g =>
                this.selectedGroups.Any(group => group.Id == g.ParentId));

            var selectedGroups = this.selectedGroups.Concat(childGroupsOfSelectedGroups).ToList();

            // SelectedMap must be non-null here; this handler does not check IsSearchAllowed
            // itself.
            MapEntitySearchRequest searchRequest = new MapEntitySearchRequest
            {
                Name = SearchText,
                MapId = SelectedMap.Id,
                EntityModelIds = selectedEntityModels.Select(e => e.Id).ToList(),
                GroupIds = selectedGroups.Select(e => e.Id).ToList()
            };

            await ShowSearchResults(searchRequest);

        }
        /// <summary>
        /// The page is pushed before its data is loaded, so it appears first and is filled
        /// afterwards. Its BindingContext is expected to be a FloorMapViewModel.
        /// </summary>
        private async Task ShowSearchResults(MapEntitySearchRequest searchRequest)
        {
            var floorMapPage = new FloorMapPage();
            await Navigation.PushAsync(floorMapPage);
            var floorMapViewModel = floorMapPage.BindingContext as FloorMapViewModel;
            await floorMapViewModel.LoadMapDataAsync(searchRequest, SelectedMap);
        }

        /// <summary>
        /// Every loaded entity model is offered, with those whose id is in the current selection
        /// pre-checked. The user's choice comes back through the EntityModelsSelected subscription.
        /// </summary>
        private async Task OnSelectEntityModelsClickedAsync()
        {
            await loadData;
            var entityModelSelectionPage = new EntityModelSelectionPage();
            var entityModelSelectionViewModel = entityModelSelectionPage.BindingContext as EntityModelSelectionViewModel;
            entityModelSelectionViewModel.EntityModels = new ObservableCollection<SelectableData<EntityModel>>(availableEntityModels.Select(item =>
               new SelectableData<EntityModel>(item, selectedEntityModels.Any(em => em.Id == item.Id), entityModelSelectionViewModel.SelectableDataTappedCommand)));

            await Navigation.PushModalAsync(entityModelSelectionPage);
        }
        private async Task OnSelectGroupsClickedAsync()
        {
            await loadData;
            var groupSelectionPage = new GroupSelectionPage();

            // Groups are filtered only by the explicitly selected entity models, not by the
            // all-models fallback that search uses.
            var applicableEntityModelIds = selectedEntityModels.Select(e => e.Id).ToList();
            var locationHierarchyId = sessionService.CurrentUser.UserCustomer.LocationHierarchyId;
            var filteredGroups = await groupService.FilterGroupsAsync(availableGroups, locationHierarchyId, applicableEntityModelIds);

            var applicableGroups = filteredGroups.Select(item => new SelectableData<Lanvetix.Models.Group>(item, selectedGroups.Any(g => g.Id == item.Id),
                    (groupSelectionPage.BindingContext as GroupSelectionViewModel).SelectableDataTappedCommand));

            (groupSelectionPage.BindingContext as GroupSelectionViewModel).Groups =
                new ObservableCollection<SelectableData<Lanvetix.Models.Group>>(applicableGroups);

            await Navigation.PushModalAsync(groupSelectionPage);
        }
        /// <summary>
        /// The current map id is set before SetGroupedMapsAsync runs, because that method reads it
        /// to mark the matching item as selected.
        /// </summary>
        private async Task OnSelectMapClickedAsync()
        {
            await loadData;
            var mapSelectionPage = new MapSelectionPage();
            (mapSelectionPage.BindingContext as MapSelectionViewModel).SelectedMapId = SelectedMap?.Id;
            await (mapSelectionPage.BindingContext as MapSelectionViewModel).SetGroupedMapsAsync(availableMaps.ToList());
            await Navigation.PushModalAsync(mapSelectionPage);
        }
    }
}
