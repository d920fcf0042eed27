/*
 * Lets the user pick at most one map from maps grouped by location hierarchy. The caller sets
 * SelectedMapId and then calls SetGroupedMapsAsync, which fills two parallel collections.
 * GroupedMaps is what the view shows, and collapsing a group empties it. allGroupedMaps holds JSON
 * round-trip copies that keep every item, so a collapsed group can be refilled. Tapping an item
 * toggles it and clears the previous choice in both collections. Done pops the modal and sends the
 * chosen id, or null, through MessagingCenter.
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
using Newtonsoft.Json;
using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    public class MapSelectionViewModel : BaseViewModel
    {
        private readonly ILocationHierarchyService locationHierarchyService;
        /// <summary>
        /// These are the full copies used to refill groups; GroupedMaps holds the displayed ones.
        /// </summary>
        private ObservableCollection<MapsGroup> allGroupedMaps;

        private ObservableCollection<MapsGroup> groupedMaps;

        public MapSelectionViewModel()
        {
            locationHierarchyService = DependencyService.Get<ILocationHierarchyService>();

            Title = "Maps";
        }

        public string SelectedMapId { get; set; }
        public ObservableCollection<MapsGroup> GroupedMaps
        {
            get => groupedMaps;
            set
            {
                groupedMaps = value;
                OnPropertyChanged();
            }
        }

        public INavigation Navigation { get; set; }
        public ICommand GroupHeaderTappedCommand => new Command<MapsGroup>(m => OnGroupHeaderTapped(m));
        public ICommand MapGroupItemTappedCommand => new Command<MapGroupItem>(m => OnMapGroupItemTapped(m));
        public ICommand DoneCommand => new Command(() => OnDoneButtonTapped());

        /// <summary>
        /// Both collections are reset first, so a null or empty list leaves them empty without
        /// calling the service. Groups follow the order the hierarchy service returns, and maps
        /// inside each group are sorted by name. Maps whose hierarchy matches no returned hierarchy
        /// are left out, and hierarchies with no maps get no group.
        /// </summary>
        public async Task SetGroupedMapsAsync(List<Map> maps)
        {
            GroupedMaps = new ObservableCollection<MapsGroup>();
            allGroupedMaps = new ObservableCollection<MapsGroup>();

            if (maps == null || maps.Count == 0)
            {
                return;
            }

            var locationHierarchies = await locationHierarchyService.GetLocationHierarchiesAsync(true);

            foreach (var locationHierarchy in locationHierarchies)
            {
                var orderedMaps = maps.Where(e => e.LocationHierarchyId == locationHierarchy.Id)
                    .OrderBy(e => e.Name)
                    .ToList();

                if (orderedMaps.Count > 0)
                {
                    var mapsGroup = new MapsGroup
                    {
                        LocationHierarchyName = locationHierarchy.Name,
                        IsExpanded = true,
                        IsCollapsed = false
                    };

                    foreach (var map in orderedMaps)
                    {
                        var isSelected = map.Id == SelectedMapId;

                        var mapGroupItem = new MapGroupItem
                        {
                            MapId = map.Id,
                            MapName = map.Name,
                            IsSelected = isSelected
                        };

                        mapsGroup.Add(mapGroupItem);
                    }

                    GroupedMaps.Add(mapsGroup);

                    // Serializing and deserializing produces separate objects, so removing items
                    // from the shown group on collapse leaves this copy intact.
                    var allMapsGroup =
                        JsonConvert.DeserializeObject<MapsGroup>(
                            JsonConvert.SerializeObject(mapsGroup));
                    allMapsGroup.LocationHierarchyName = locationHierarchy.Name;
                    allMapsGroup.IsExpanded = true;
                    allGroupedMaps.Add(allMapsGroup);
                }
            }
        }

        /// <summary>
        /// Collapsing removes the items one at a time from the front. Expanding refills the group
        /// from the copy found by LocationHierarchyName, which means the first copy with that name
        /// is the one used.
        /// </summary>
        private void OnGroupHeaderTapped(MapsGroup tappedMapsGroup)
        {
            tappedMapsGroup.IsCollapsed = !tappedMapsGroup.IsCollapsed;
            tappedMapsGroup.IsExpanded = !tappedMapsGroup.IsExpanded;

            if (tappedMapsGroup.IsCollapsed)
            {
                while (tappedMapsGroup.Count > 0)
                {
                    tappedMapsGroup.RemoveAt(0);
                }
            }
            else
            {
                var allMapsGroup = allGroupedMaps.FirstOrDefault(mg => mg.LocationHierarchyName == tappedMapsGroup.LocationHierarchyName);

                allMapsGroup.IsCollapsed = !tappedMapsGroup.IsCollapsed;
                allMapsGroup.IsExpanded = !tappedMapsGroup.IsExpanded;

                // The refilled items are the copy's objects, not the ones that were removed. That
                // is why OnMapGroupItemTapped also writes selection state into allGroupedMaps.
                foreach (var map in allMapsGroup)
                {
                    tappedMapsGroup.Add(map);
                }
            }
        }

        /// <summary>
        /// Trace: with "A" selected, tapping "B" unselects A in the copy, and in the shown group if
        /// it is expanded, then selects B and sets SelectedMapId to "B". Tapping B again sets
        /// IsSelected to false and SelectedMapId to null.
        /// </summary>
        private void OnMapGroupItemTapped(MapGroupItem tappedItem)
        {
            var previouslySelectedMapId = SelectedMapId;

            // Unselect previously selected map.
            if (previouslySelectedMapId != null && previouslySelectedMapId != tappedItem.MapId)
            {
                // Single requires the previous id to appear in exactly one copied group.
                var group = allGroupedMaps.Single(mg => mg.FirstOrDefault(m => m.MapId == previouslySelectedMapId) != null);
                group.Single(m => m.MapId == previouslySelectedMapId).IsSelected = false;

                group = GroupedMaps.FirstOrDefault(mg => mg.FirstOrDefault(m => m.MapId == previouslySelectedMapId) != null);

                if (group != null)
                {
                    group.Single(m => m.MapId == previouslySelectedMapId).IsSelected = false;
                }
            }

            tappedItem.IsSelected = tappedItem.MapId != previouslySelectedMapId;

            SelectedMapId = tappedItem.MapId == previouslySelectedMapId ?
                                null :
                                tappedItem.MapId;

            // The tapped state is mirrored into the copy so it survives a collapse and re-expand.
            // After a refill, the tapped item and the copy's item are the same object.
            allGroupedMaps.Single(mg => mg.FirstOrDefault(m => m.MapId == tappedItem.MapId) != null)
                .Single(m => m.MapId == tappedItem.MapId).IsSelected = tappedItem.IsSelected;
        }
        /// <summary>
        /// The modal is popped first, and then the id is sent; MapSearchViewModel turns it into
        /// SelectedMap.
        /// </summary>
        private async Task OnDoneButtonTapped()
        {
            await Navigation.PopModalAsync();
            MessagingCenter.Send(this, MessagingCenterMessage.Search.MapSelected, SelectedMapId);
        }
    }
}
