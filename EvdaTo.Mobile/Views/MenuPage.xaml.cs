/*
 * Builds the menu page and, when a session is being resumed, moves the menu selection from its
 * current item to the Notifications item on the view model read from BindingContext.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.ViewModels;


namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage(bool isResumingSession)
        {
            InitializeComponent();

            Title = "Menu";

            // This cast relies on InitializeComponent having left a MenuViewModel in
            // BindingContext; any other type throws here.
            var viewModel = (MenuViewModel)BindingContext;
            
            if (isResumingSession)
            {
                // Only the first selected item is cleared.
                var selectedMenuItem = viewModel.MenuItems.FirstOrDefault(m => m.IsSelected);
                if (selectedMenuItem != null)
                {
                    selectedMenuItem.IsSelected = false;
                }

                // If no Notifications item exists, the menu ends with nothing selected.
                var notificationsMenuItem = viewModel.MenuItems.FirstOrDefault(m => m.Id == PageType.Notifications);
                if (notificationsMenuItem != null)
                {
                    notificationsMenuItem.IsSelected = true;
                }
            }


        }
    }
}
