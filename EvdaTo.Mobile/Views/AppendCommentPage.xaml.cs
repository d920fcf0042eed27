/*
 * Shows a Xamarin.Forms page whose view model comes from the XAML BindingContext and receives the
 * page's Navigation; an action sheet of the notification type's dismissal comment templates fills
 * in the comment.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.ViewModels;
using EvdaTo.Mobile.Views;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppendCommentPage : ContentPage
    {
        private readonly AppendCommentViewModel viewModel;

        public AppendCommentPage()
        {
            InitializeComponent();

            // This runs after InitializeComponent because the XAML assigns BindingContext; a
            // context of another type makes this cast throw.
            viewModel = (AppendCommentViewModel) BindingContext;
            viewModel.Navigation = Navigation;
        }

        private async void ShowCommentsAsync(object sender, EventArgs e)
        {
            var options = viewModel.Notification.Type.DismissalCommentTemplates.ToArray();
            var selection = await DisplayActionSheet("Select Comment", "Cancel", null, options);
            // A dismissed sheet or the Cancel button leaves Comment unchanged.
            if (!string.IsNullOrEmpty(selection) && selection != "Cancel")
            {
                viewModel.Comment = selection;
            }
        }
    }
}
