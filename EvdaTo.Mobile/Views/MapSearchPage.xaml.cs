/*
 * Builds the map search page from its compiled XAML, then gives the XAML-created view model this
 * page's navigation so it can move between pages.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapSearchPage : ContentPage
    {
        public MapSearchPage()
        {
            InitializeComponent();

            // This must run after InitializeComponent, which sets BindingContext. If
            // BindingContext is not a MapSearchViewModel, the cast throws.
            var vm = (ViewModels.MapSearchViewModel)BindingContext;
            vm.Navigation = Navigation;

            // Sets the back button label shown on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "Back");
        }
    }
}
