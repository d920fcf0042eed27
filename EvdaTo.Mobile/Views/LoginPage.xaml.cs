using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvdaTo.Mobile.Views
{
    /// <summary>
    /// The sign-in screen; its LoginViewModel is made by the XAML each time the page is built.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}
