using Xamarin.Forms;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// The popup over a tapped marker: the item's and its location's names, placed just above the
    /// marker.
    /// </summary>
    public class MobileMapEntityPopup
    {
        public const int Width = 160;
        public const int Height = 60;

        public MobileMapEntityPopup(MobileMapEntity mobileMapEntity)
        {
            MobileMapEntity = mobileMapEntity;
            EntityName = mobileMapEntity.MapEntity.EntityName;
            LocationName = mobileMapEntity.MapEntity.LocationName;
            Rectangle = new Rectangle(mobileMapEntity.X - Width / 2, mobileMapEntity.Rectangle.Y - Height, Width, Height);
        }

        public MobileMapEntity MobileMapEntity { get; }

        public string EntityName { get; }

        public string LocationName { get; }

        public Rectangle Rectangle { get; }
    }
}
