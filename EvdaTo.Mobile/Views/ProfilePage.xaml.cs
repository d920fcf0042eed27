/*
 * Code-behind for a compiled XAML page whose click handler pushes a new
 * NotificationGroupSelectionPage as a modal page on this page's navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            InitializeComponent();
        }

        private async void SelectNotificationGroups_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new NotificationGroupSelectionPage());
        }
    }
}
