/*
 * Groups setting key strings into nested static classes, one per category named in
 * CustomerSettingCategoryType. The string values, not the constant names, are the keys, so editing
 * a value changes which setting it refers to.
 */
namespace Lanvetix.Models
{
    public class CustomerSettingKey
    {
        public static class ActiveDirectory
        {
            public const string AdAuthenticationFormat = "AD Authentication Format";
            public const string AdContainer = "AD Container";
            public const string AdGroup = "AD Group";
            public const string AdPassword = "AD Password";
            /// <summary>
            /// With the Active Directory category, this key gives CustomerSetting.Name "Active
            /// Directory-AD Server", because Name joins category and key with a hyphen.
            /// </summary>
            public const string AdServer = "AD Server";
            public const string AdUser = "AD User";
            public const string ClientId = "Client ID";
            public const string DefaultLocationHierarchyLevel = "Default Location Hierarchy Level";
            public const string DefaultProfile = "Default Profile";
            /// <summary>
            /// The text here differs from the constant's name; only the text acts as the key.
            /// </summary>
            public const string SamlLoginUrl = "SAML Server";
            public const string SamlLogoutUrl = "SAML Logout URL";
            public const string ServerCertificate = "Server Certificate";
            public const string UseSsl = "Use SSL";
        }

        public static class Mobile
        {
            public const string DefaultPushNotificationSound = "Default Push Notification Sound";
        }

        public static class Localization
        {
            public const string TimezoneId = "Timezone Id";
        }

        public static class Notifications
        {
            public const string NewUserEmailNotificationDefault = "New User Email Notification Default";
        }

        public static class Reporting
        {
            public const string ApiKey = "API Key";
        }

        public static class Support
        {
            public const string HelpContactDetails = "Help Contact Details";
        }
    }
}
