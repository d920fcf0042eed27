namespace EvdaTo.Mobile.Models
{
    /// <summary>
    /// Groups string message names by area: authentication, notification, push notification and
    /// search. Senders and subscribers that refer to these constants rather than literals stay on
    /// the same string.
    /// </summary>
    public static class MessagingCenterMessage
    {
        public static class Authentication
        {
            public const string ExternalLoginFailed = "ExternalLoginFailed";
            public const string LoggedIn = "LoggedIn";
            public const string LoggedOut = "LoggedOut";
            public const string LoginFailed = "LoginFailed";
            public const string ShowExternalLoginForm = "ShowExternalLoginForm";
            public const string ShowExternalLogoutForm = "ShowExternalLogoutForm";
        }

        public static class Notification
        {

            /// <summary>
            /// These values carry a prefix the constant names lack; for example, Dismissed is
            /// "NotificationDismissed", which keeps them apart from other groups.
            /// </summary>
            public const string CommentAppended = "NotificationCommentAppended";
            public const string Dismissed = "NotificationDismissed";
            public const string Refreshed = "CachedOpenNotificationsRefreshed";
        }

        public static class PushNotification
        {
            /// <summary>
            /// The value has a "PushNotification" prefix, which separates it from the Notification
            /// group's names.
            /// </summary>
            public const string Tapped = "PushNotificationTapped";
        }

        public static class Search
        {
            /// <summary>
            /// Search values equal their constant names with no group prefix, so a value such as
            /// "MapSelected" must stay unique across every group on its own.
            /// </summary>
            public  const string EntityModelsSelected = "EntityModelsSelected";
            public  const string GroupsSelected = "GroupsSelected";
            public  const string MapSelected = "MapSelected";
            public const string SavedSearchCreated = "SavedSearchCreated";
            public const string SavedSearchDeleted = "SavedSearchDeleted";
            public  const string SavedSearchSelected = "SavedSearchSelected";
        }
    }
}
