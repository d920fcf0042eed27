using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Lanvetix.Models;
using Lanvetix.Models.Extensions;
using EvdaTo.Mobile.Models.Search;
using EvdaTo.Mobile.Services;
using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// View model for the floor map: the map's image at its size, a marker for each found item and
    /// the popup of the tapped marker. The page hands in the scroll commands, since only it knows
    /// its size.
    /// </summary>
    public class FloorMapViewModel : BaseViewModel
    {
        private readonly IBinaryService binaryService;
        private readonly IMapService mapService;
        private readonly ISearchService searchService;

        private Map map;
        private Image mapImage;
        private ObservableCollection<MobileMapEntity> mobileMapEntities = new ObservableCollection<MobileMapEntity>();
        private MobileMapEntityPopup selectedMapEntityPopup;

        public FloorMapViewModel()
        {
            binaryService = DependencyService.Get<IBinaryService>();
            mapService = DependencyService.Get<IMapService>();
            searchService = DependencyService.Get<ISearchService>();

            Title = "Floor Map";
        }

        public INavigation Navigation { get; set; }

        public ICommand ScrollToCenterOfMapCommand { get; set; }

        public ICommand ScrollToMapEntityCommand { get; set; }

        /// <summary>
        /// A second tap on the same marker closes its popup.
        /// </summary>
        public ICommand MapEntityImageTappedCommand => new Command<MobileMapEntity>(mobileMapEntity =>
            SelectedMapEntityPopup = SelectedMapEntityPopup?.MobileMapEntity == mobileMapEntity
                ? null
                : new MobileMapEntityPopup(mobileMapEntity));

        public Map Map
        {
            get => map;
            set => SetProperty(ref map, value);
        }

        public Image MapImage
        {
            get => mapImage;
            set => SetProperty(ref mapImage, value);
        }

        public ObservableCollection<MobileMapEntity> MobileMapEntities
        {
            get => mobileMapEntities;
            set => SetProperty(ref mobileMapEntities, value);
        }

        public MobileMapEntityPopup SelectedMapEntityPopup
        {
            get => selectedMapEntityPopup;
            set => SetProperty(ref selectedMapEntityPopup, value);
        }

        /// <summary>
        /// Shows the items that the map search finds on the chosen map, then centres the map.
        /// </summary>
        public async Task LoadMapDataAsync(MapEntitySearchRequest searchRequest, Map selectedMap)
        {
            var mapEntities = await LoadMapAsync(selectedMap, searchRequest);

            MobileMapEntities = new ObservableCollection<MobileMapEntity>(mapEntities.Select(e => new MobileMapEntity(e)));

            ScrollToCenterOfMapCommand?.Execute(null);
        }

        /// <summary>
        /// Shows one item on the map it is placed on, with the map scrolled to its marker.
        /// </summary>
        public async Task LoadMapDataAsync(Entity entity)
        {
            var mapId = entity.GetFieldsByDescriptors(Descriptor.Map).FirstOrDefault()?.Value?.ToString();
            var entityMap = await mapService.GetMapAsync(mapId);

            var mapEntities = await LoadMapAsync(entityMap, new MapEntitySearchRequest
            {
                MapId = mapId,
                Name = entity.Name,
                EntityModelIds = new List<string> { entity.EntityModelId }
            });

            MobileMapEntities = new ObservableCollection<MobileMapEntity>(mapEntities
                .Where(e => e.EntityId == entity.Id)
                .Select(e => new MobileMapEntity(e)));

            var mobileMapEntity = MobileMapEntities.FirstOrDefault();
            if (mobileMapEntity != null)
            {
                SelectedMapEntityPopup = new MobileMapEntityPopup(mobileMapEntity);
                ScrollToMapEntityCommand?.Execute(mobileMapEntity);
            }
        }

        private async Task<List<MapEntity>> LoadMapAsync(Map selectedMap, MapEntitySearchRequest searchRequest)
        {
            Map = selectedMap;
            Title = selectedMap.Name;

            var binary = await binaryService.GetBinaryByIdAsync(selectedMap.BinaryId);
            MapImage = new Image { Source = ImageSource.FromStream(() => new MemoryStream(binary.Data)) };

            return await searchService.GetMapEntitiesAsync(searchRequest.Name, searchRequest.MapId,
                searchRequest.EntityModelIds, searchRequest.GroupIds);
        }
    }
}
