using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Models.Search;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.ViewModels;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavedSearchesPage : ContentPage
    {
        public SavedSearchesPage()
        {
            // The XAML creates the view model, so the cast follows InitializeComponent.
            InitializeComponent();
            ((SavedSearchesViewModel)BindingContext).Navigation = Navigation;

            // The page is made anew each time it opens, so its list loads here.
            RefreshSavedSearches();
        }

        private async void RefreshSavedSearches()
        {
            await ((SavedSearchesViewModel)BindingContext).RefreshSavedSearchesAsync();
        }

        /// <summary>
        /// Deletes every saved search after the user agrees; each is announced as deleted, so
        /// recent searches drop their links.
        /// </summary>
        private async void ClearAllToolbarItem_OnClicked(object sender, EventArgs e)
        {
            if (!await DisplayAlert("Clear All", "Delete all saved searches?", "Yes", "No")) return;

            var viewModel = (SavedSearchesViewModel)BindingContext;
            await DependencyService.Get<ISearchService>().ClearSavedSearchesAsync();

            foreach (var savedSearch in viewModel.SavedSearches?.ToList() ?? new List<SavedSearch>())
            {
                MessagingCenter.Send(viewModel, MessagingCenterMessage.Search.SavedSearchDeleted, savedSearch);
            }

            await viewModel.RefreshSavedSearchesAsync();
        }
    }
}
