/*
 * Shows notification details and passes the page's navigation to its view model.
 */
using EvdaTo.Mobile.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailPage : ContentPage
    {
        public NotificationDetailPage()
        {
            // Must run before the cast below, which throws if BindingContext is null or not a
            // NotificationDetailViewModel.
            InitializeComponent();
            ((NotificationDetailViewModel)this.BindingContext).Navigation = this.Navigation;

            // Sets the back-button text on pages pushed from this one.
            NavigationPage.SetBackButtonTitle(this, "Back");
        }
    }
}
