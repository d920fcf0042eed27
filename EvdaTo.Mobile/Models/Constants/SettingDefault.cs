namespace EvdaTo.Mobile.Models.Constants
{
    /// <summary>
    /// Per-environment defaults for the API base URL, the SignalR base URL, and the Azure
    /// Notification Hub connection string and hub name. Each setting has one constant per
    /// environment, named with a Live, Test or Development suffix. Setting names line up with the
    /// keys in SettingKey.
    /// </summary>
    public static class SettingDefault
    {
        /// <summary>
        /// API base URLs end with a slash, which a relative path needs when resolved against a base
        /// URI for the api/v2/ segment to be kept.
        /// </summary>
        public const string BaseApiUrlLive = "https://web.sampleco.example/api/v2/";
        public const string BaseApiUrlTest = "https://test.web.sampleco.example/api/v2/";
        public const string BaseApiUrlDevelopment = "https://web-dev.sampleco.example/api/v2/";

        /// <summary>
        /// The SignalR base URLs have no trailing slash, unlike the API URLs above.
        /// </summary>
        public const string BaseSignalRUrlLive = "https://signalr.sampleco.example/v1";
        public const string BaseSignalRUrlTest = "https://test.signalr.sampleco.example/v1";
        public const string BaseSignalRUrlDevelopment = "https://signalr-dev.sampleco.example/v1";

        /// <summary>
        /// Connection strings are semicolon-separated Endpoint, SharedAccessKeyName and
        /// SharedAccessKey pairs.
        /// </summary>
        public const string AzureNotificationHubConnectionStringLive = "Endpoint=sb://notifications.sampleco.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key-live>    ";
        public const string AzureNotificationHubConnectionStringTest = "Endpoint=sb://notifications-test.sampleco.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key-test>";
        public const string AzureNotificationHubConnectionStringDevelopment = "";
        public const string AzureNotificationHubNameLive = "<notification-hub-name-live>";
        public const string AzureNotificationHubNameTest = "<notification-hub-name-test>";
        public const string AzureNotificationHubNameDevelopment = "";
    }
}
