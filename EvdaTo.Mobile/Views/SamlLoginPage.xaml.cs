using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.Services;

namespace EvdaTo.Mobile.Views
{
    /// <summary>
    /// Shows the customer's sign-in (or sign-out) provider page held in the session's ExternalUrl.
    /// The provider ends by redirecting to the app's evdato:// callback, which the authentication
    /// service reads.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SamlLoginPage : ContentPage
    {
        private readonly IAuthenticationService authenticationService;

        public SamlLoginPage()
        {
            InitializeComponent();

            authenticationService = DependencyService.Get<IAuthenticationService>();
            LoginWebView.Source = DependencyService.Get<ISessionService>().ExternalUrl;
        }

        private async void LoginWebView_OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // The callback is the app's own scheme: the browser must not follow it.
            if (e.Url.StartsWith("evdato://", StringComparison.OrdinalIgnoreCase))
            {
                e.Cancel = true;
            }

            await authenticationService.ProcessExternalLoginAsync(e.Url);
        }
    }
}
