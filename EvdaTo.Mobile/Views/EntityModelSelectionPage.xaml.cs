/*
 * Code-behind for a Xamarin.Forms page that gives its EntityModelSelectionViewModel binding
 * context the page's Navigation object.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.ViewModels;
using EvdaTo.Mobile.Views;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntityModelSelectionPage : ContentPage
    {
        public EntityModelSelectionPage()
        {
            // Must run before the next line, which throws if BindingContext is then not an
            // EntityModelSelectionViewModel.
            InitializeComponent();
            ((EntityModelSelectionViewModel)BindingContext).Navigation = this.Navigation;
        }
    }
}
