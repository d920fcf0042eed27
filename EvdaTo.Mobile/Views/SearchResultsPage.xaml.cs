using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.ViewModels;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchResultsPage : ContentPage
    {
        public SearchResultsPage()
        {
            // The XAML creates the view model, so the cast follows InitializeComponent.
            InitializeComponent();
            var viewModel = (SearchResultsViewModel)BindingContext;
            viewModel.Navigation = Navigation;

            // A pull to refresh ends when the search it started has new results.
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(SearchResultsViewModel.GroupedEntitySearchResults)) ResultsListView.IsRefreshing = false;
            };
        }

        /// <summary>
        /// Asks for a title and saves the shown search under it; a cancel or a blank title saves
        /// nothing.
        /// </summary>
        private async void SaveSearchButton_OnClicked(object sender, EventArgs e)
        {
            var title = await DisplayPromptAsync("Save Search", "Title");
            if (string.IsNullOrWhiteSpace(title)) return;

            await ((SearchResultsViewModel)BindingContext).SaveSearchAsync(title.Trim());
        }
    }
}
