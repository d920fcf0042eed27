/*
 * Shows an action sheet of the bound view model's comments and stores the user's pick as its
 * dismissal comment.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.ViewModels;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDismissalPage : ContentPage
    {
        public NotificationDismissalPage()
        {
            InitializeComponent();
        }

        async void ShowCommentsAsync(System.Object sender, System.EventArgs e)
        {
            NotificationDismissalViewModel viewModel = (NotificationDismissalViewModel)BindingContext;
            var result = await DisplayActionSheet("Select Comment", "Cancel", null, viewModel.Comments.ToArray());
            // Tapping Cancel returns the "Cancel" label itself, so it is filtered out here along
            // with empty results to leave the existing comment unchanged.
            if (!string.IsNullOrEmpty(result) && result != "Cancel")
            {
                viewModel.DismissalComment = result;
            }
        }

    }
}
