using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.ViewModels;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            // The XAML creates the view model, so the cast follows InitializeComponent.
            InitializeComponent();
            ((SearchViewModel)BindingContext).Navigation = Navigation;

            NavigationPage.SetBackButtonTitle(this, "Back");
        }
    }
}
