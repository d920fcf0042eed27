/*
 * Code-behind for a compiled XAML page that, once its layout is built, shows the app's version and
 * build numbers in VersionLabel.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();

            VersionLabel.Text = $"Version {AppInfo.VersionString} (Build {AppInfo.BuildString})";
        }
    }
}
