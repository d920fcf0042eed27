/*
 * A XAML-compiled Xamarin.Forms resource dictionary whose constructor loads the resources declared
 * in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvdaTo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultTheme : ResourceDictionary
    {
        public DefaultTheme()
        {
            // Without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
