using Lanvetix.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// A found item as a marker on the floor map: its point on the map, the marker's bounds
    /// centred on that point, and the marker art for its item type.
    /// </summary>
    public class MobileMapEntity
    {
        public const int MarkerSize = 48;

        public MobileMapEntity(MapEntity mapEntity)
        {
            MapEntity = mapEntity;
            X = mapEntity.X;
            Y = mapEntity.Y;
            Rectangle = new Rectangle(X - MarkerSize / 2, Y - MarkerSize / 2, MarkerSize, MarkerSize);
            MarkerUri = $"EvdaTo.Mobile.Resources.{mapEntity.ModelType.ToString().ToLowerInvariant()}-marker.svg";
        }

        public MapEntity MapEntity { get; }

        public int X { get; }

        public int Y { get; }

        public Rectangle Rectangle { get; }

        public string MarkerUri { get; }

        public Color BackgroundColor { get; set; } = Color.Transparent;
    }
}
