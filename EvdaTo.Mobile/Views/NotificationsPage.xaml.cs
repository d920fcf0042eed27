/*
 * Code-behind that, once the XAML loads, makes its view model show open notifications and gives it
 * the page's Navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.ViewModels;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();

            // Read only after InitializeComponent; the binding context must be a non-null
            // NotificationsViewModel or the next lines throw.
            var viewModel = (NotificationsViewModel)BindingContext;
            viewModel.ShowOpenNotificationsCommand.Execute(null);
            viewModel.Navigation = Navigation;
        }
    }
}
