/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML, then gives the page's
 * navigation service to its view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EvdaTo.Mobile.ViewModels;


namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationGroupSelectionPage : ContentPage
    {
        public NotificationGroupSelectionPage()
        {
            // This must run first so the XAML can set the BindingContext; the next line fails if
            // the BindingContext is null or not a NotificationGroupSelectionViewModel.
            InitializeComponent();
            ((NotificationGroupSelectionViewModel)BindingContext).Navigation = Navigation;

        }

    }

}
