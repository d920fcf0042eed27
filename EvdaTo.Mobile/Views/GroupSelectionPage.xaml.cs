/*
 * Code-behind for a Xamarin.Forms page that passes its navigation service to its
 * GroupSelectionViewModel binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.ViewModels;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupSelectionPage : ContentPage
    {
        public GroupSelectionPage()
        {
            // Must run before the next line, which throws unless BindingContext is already a
            // GroupSelectionViewModel.
            InitializeComponent();
            ((GroupSelectionViewModel)BindingContext).Navigation = Navigation;
        }
    }
}
