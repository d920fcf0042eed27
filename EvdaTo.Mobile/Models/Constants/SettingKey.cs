namespace EvdaTo.Mobile.Models.Constants
{
    /// <summary>
    /// Storage keys for stored settings, each value prefixed "zf-". Several keys match
    /// ISessionService properties by name, such as AuthenticationToken, BaseApiUrl, CompanyCode,
    /// UseExternalLoginProvider and UserId.
    /// </summary>
    public static class SettingKey
    {
        public const string AuthenticationToken = "zf-authentication-token";
        public const string AzureNotificationHubConnectionString = "zf-ans-connection-string";
        public const string AzureNotificationHubName = "zf-ans-name";
        public const string BaseApiUrl = "zf-base-api-url";
        public const string BaseSignalRUrl = "zf-base-signalr-url";
        public const string CompanyCode = "zf-company-code";
        /// <summary>
        /// The setting stored under this key backs a bool property on ISessionService.
        /// </summary>
        public const string UseExternalLoginProvider = "zf-use-external-login-provider";
        public const string PushNotificationDeviceToken = "zf-push-notification-device-token";
        public const string UserId = "zf-user-id";
    }
}
