/*
 * Page code-behind that gives the view model in its BindingContext this page's Navigation for page
 * navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.ViewModels;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapSelectionPage : ContentPage
	{
		public MapSelectionPage ()
		{
			// Runs first so BindingContext exists for the cast; a null or mismatched context makes
			// the next line throw.
			InitializeComponent ();
            ((MapSelectionViewModel)BindingContext).Navigation = Navigation;
        }
	}
}
