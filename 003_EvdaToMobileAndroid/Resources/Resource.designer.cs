// The ids aapt gives the resources under Resources/ that the code uses (Resource.Layout.Tabbar,
// Resource.Layout.Toolbar, Resource.Drawable.AppIcon; @mipmap/icon and @style/MainTheme from
// MainActivity's attribute).
namespace EvdaTo.Mobile.Android
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int AppIcon = 0x7f020000;
        }

        public partial class Id
        {
            public const int sliding_tabs = 0x7f030000;
            public const int toolbar = 0x7f030001;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f040000;
            public const int Toolbar = 0x7f040001;
        }

        public partial class Mipmap
        {
            public const int icon = 0x7f050000;
        }

        public partial class Style
        {
            public const int MainTheme = 0x7f060000;
        }
    }
}
