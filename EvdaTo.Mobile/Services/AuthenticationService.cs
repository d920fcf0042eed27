/*
 * Drives sign-in and sign-out and reports each outcome to pages through MessagingCenter messages.
 * A password sign-in first asks the server whether the company uses an external provider. If it
 * does, the sign-in hands over to the provider's page; otherwise it posts the credentials. Both
 * paths end in StartSessionAsync, which fills the session service, sends LoggedIn only when every
 * required load succeeds, and otherwise clears the session. Sign-out notifies the server, then
 * wipes cookies, the cache, the hub connection and the session.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using Lanvetix.Models;
using Lanvetix.Models.Exceptions;
using Xamarin.Forms;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Models.Exceptions;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Signs in with a password or through the company's external provider, and signs out. The
    /// provider's pages end by navigating to the callback URLs below, which the external login
    /// page hands to ProcessExternalLoginAsync.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        public const string ExternalLoginCallbackUrl = "evdato://external-login";
        public const string ExternalLogoutCallbackUrl = "evdato://external-logout";

        // Services
        private readonly IDataService dataService;
        private readonly ISessionService sessionService;
        private readonly IUserService userService;
        private readonly INotificationService notificationService;
        private readonly IMapService mapService;
        private readonly ISignalRService signalRService;

        public AuthenticationService()
        {
            dataService = DependencyService.Get<IDataService>();
            sessionService = DependencyService.Get<ISessionService>();
            userService = DependencyService.Get<IUserService>();
            notificationService = DependencyService.Get<INotificationService>();
            mapService = DependencyService.Get<IMapService>();
            signalRService = DependencyService.Get<ISignalRService>();
        }

        /// <summary>
        /// The provider's sign-in page for the company, or null when it signs in with passwords.
        /// </summary>
        public async Task<string> GetExternalLoginProviderUrlAsync(string companyCode)
        {
            try
            {
                // forceRefresh skips the cache, so a provider change on the server is seen at
                // once. A 404 means the company has no provider; any other failure propagates to
                // the caller.
                return await dataService.GetAsync<string>($"authentication/external-provider?companyCode={Uri.EscapeDataString(companyCode)}", forceRefresh: true);
            }
            catch (ApiException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }

        /// <summary>
        /// A refused password raises UnauthorizedException for the login page to show; a failure
        /// after the server accepted it sends LoginFailed and is raised too.
        /// </summary>
        public async Task LoginAsync(string username, string password, string companyCode)
        {
            sessionService.CompanyCode = companyCode;

            if (!string.IsNullOrWhiteSpace(companyCode))
            {
                var providerUrl = await GetExternalLoginProviderUrlAsync(companyCode);
                if (providerUrl != null)
                {
                    // With a provider, no credentials are sent. The session is marked external and
                    // the UI is asked to show the page at ExternalUrl; sign-in then continues in
                    // ProcessExternalLoginAsync.
                    sessionService.UseExternalLoginProvider = true;
                    sessionService.ExternalUrl = providerUrl;
                    MessagingCenter.Send(this, MessagingCenterMessage.Authentication.ShowExternalLoginForm);
                    return;
                }
            }

            sessionService.UseExternalLoginProvider = false;
            // The old token is dropped first so the login request goes out without an
            // Authorization header.
            sessionService.AuthenticationToken = null;
            // A refused password throws here, before StartSessionAsync, so no LoginFailed message
            // is sent for it.
            var userSession = await dataService.PostAsync<UserSession>("authentication/login", new
            {
                Username = username,
                Password = password,
                CompanyCode = companyCode
            });

            try
            {
                await StartSessionAsync(userSession.Token, userSession.UserId);
            }
            catch (Exception)
            {
                MessagingCenter.Send(this, MessagingCenterMessage.Authentication.LoginFailed);
                throw;
            }
        }

        public async Task LogoutAsync()
        {
            string externalLogoutUrl = null;
            try
            {
                // Without a token there is nothing to end on the server, so only the local
                // clean-up runs. The response is disposed at once because its body is not read.
                if (sessionService.AuthenticationToken != null)
                {
                    (await dataService.PostAsync("authentication/logout")).Dispose();
                }
            }
            catch (ExternalLogoutRequiredException ex)
            {
                // A 409 answer naming a LogoutUrl means the provider needs its own sign-out. That
                // URL is shown only after the local clean-up below.
                externalLogoutUrl = ex.LogoutUrl;
            }
            catch (Exception ex)
            {
                // A token the server no longer knows, or no network: the phone signs out anyway.
                Debug.WriteLine($"Logout: {ex.Message}");
            }

            // A missing cookie service is skipped. Emptying the cache keeps the next user from
            // being served this user's cached GET answers.
            DependencyService.Get<ICookieService>()?.Clear();
            dataService.ClearCache();
            try
            {
                await signalRService.DisconnectAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"Hub disconnect: {ex.Message}");
            }

            // The session is cleared on both endings, so it is already empty when the external
            // logout page appears or LoggedOut is sent.
            ClearSession();

            if (externalLogoutUrl != null)
            {
                sessionService.ExternalUrl = externalLogoutUrl;
                MessagingCenter.Send(this, MessagingCenterMessage.Authentication.ShowExternalLogoutForm);
                return;
            }

            MessagingCenter.Send(this, MessagingCenterMessage.Authentication.LoggedOut);
        }

        /// <summary>
        /// Takes each URL the external login page navigates to; only the callback URLs act.
        /// </summary>
        public async Task ProcessExternalLoginAsync(string url)
        {
            if (url == null)
            {
                return;
            }

            // The logout callback is checked first. Any other URL that does not start with the
            // login callback, such as the provider's own pages, is ignored. Both checks ignore
            // case.
            if (url.StartsWith(ExternalLogoutCallbackUrl, StringComparison.OrdinalIgnoreCase))
            {
                sessionService.ExternalUrl = null;
                MessagingCenter.Send(this, MessagingCenterMessage.Authentication.LoggedOut);
                return;
            }

            if (!url.StartsWith(ExternalLoginCallbackUrl, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // For example, a callback ending in ?token=abc&userId=42 gives token abc and userId
            // 42. A missing key leaves its variable null.
            var query = ParseQuery(url);
            query.TryGetValue("token", out var token);
            query.TryGetValue("userId", out var userId);

            try
            {
                if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(userId))
                {
                    // Without a token or user id, the provider's error parameter, if present,
                    // becomes the message. The catch below turns this, like any StartSessionAsync
                    // failure, into ExternalLoginFailed, and nothing is rethrown to the page.
                    throw new InvalidOperationException(query.TryGetValue("error", out var error) ? error : "No session in the callback.");
                }

                await StartSessionAsync(token, userId);
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"External login: {ex.Message}");
                MessagingCenter.Send(this, MessagingCenterMessage.Authentication.ExternalLoginFailed);
            }
        }

        /// <summary>
        /// Stores the token, loads the user and profile, then registers the phone for pushes,
        /// connects the hub and loads maps and open notifications before sending LoggedIn.
        /// </summary>
        private async Task StartSessionAsync(string token, string userId)
        {
            try
            {
                // The cache is emptied and the token set before the first request, so the user and
                // profile are fetched fresh with the new token.
                dataService.ClearCache();
                sessionService.AuthenticationToken = token;
                sessionService.CurrentUser = await userService.GetUserAsync(userId);
                sessionService.CurrentUserProfile = await userService.GetCurrentUserProfileAsync();

                // The push service's token (it keeps it in the session); none without the service.
                var deviceToken = DependencyService.Get<IPushNotificationService>()?.DeviceToken;
                if (!string.IsNullOrEmpty(deviceToken))
                {
                    // The platform type is Apple on iOS and Android on any other platform.
                    await userService.RegisterForPushNotificationsAsync(new MobileDevice
                    {
                        PlatformType = Device.RuntimePlatform == Device.iOS ? MobileDevicePlatform.Apple : MobileDevicePlatform.Android,
                        DeviceId = deviceToken
                    });
                }

                try
                {
                    signalRService.Initialize();
                    await signalRService.ConnectAsync();
                }
                catch (Exception ex)
                {
                    // Without the hub the app still works; it reloads notifications on resume.
                    Debug.WriteLine($"Hub connect: {ex.Message}");
                }

                // Unlike a hub failure, a failure loading maps or open notifications fails the
                // whole sign-in. MapService and NotificationService store these results in the
                // session themselves.
                await mapService.GetMapsAsync();
                await notificationService.GetOpenNotificationsAsync(true);
            }
            catch (Exception)
            {
                // No half-filled session is left behind. The exception still reaches LoginAsync or
                // ProcessExternalLoginAsync, and LoggedIn is not sent.
                ClearSession();
                throw;
            }

            MessagingCenter.Send(this, MessagingCenterMessage.Authentication.LoggedIn);
        }

        private void ClearSession()
        {
            sessionService.AuthenticationToken = null;
            sessionService.CurrentUser = null;
            sessionService.CurrentUserProfile = null;
            // The collections are replaced with new empty ones rather than set to null.
            sessionService.OpenNotifications = new ObservableCollection<Notification>();
            sessionService.Groups = new ObservableCollection<Group>();
            sessionService.Maps = new ObservableCollection<Map>();
        }

        private static Dictionary<string, string> ParseQuery(string url)
        {
            var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var start = url.IndexOf('?');
            if (start < 0)
            {
                return query;
            }

            foreach (var pair in url.Substring(start + 1).Split('&'))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                // Keys and values are unescaped, and a '+' in a value becomes a space. Only the
                // first '=' splits, so x=a=b maps x to a=b. A key without '=' maps to an empty
                // string, and a repeated key keeps its last value.
                query[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : string.Empty;
            }

            return query;
        }
    }
}
