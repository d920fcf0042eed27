// The ids aapt gives the resources under Resources/ that the code uses (Resource.Layout.Tabbar,
// Resource.Layout.Toolbar, Resource.Drawable.AppIcon).
namespace EvdaTo.Mobile.Android
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int AppIcon = 0x7f020000;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }
    }
}
