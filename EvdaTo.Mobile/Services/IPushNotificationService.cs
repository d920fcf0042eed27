namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Handles push notifications: Initialize takes a sender, while device tokens and messages
    /// arrive as plain objects. Notifications are cancelled one at a time by id or all at once, and
    /// BadgeIndicator can be both read and set.
    /// </summary>
    public interface IPushNotificationService
    {
        int PushNotificationsClientVersion { get; }
        string DeviceToken { get; }
        int BadgeIndicator { get; set; }
        void Initialize(object sender);
        void RegisterDeviceToken(object newDeviceToken);
        void ProcessMessage(object message);
        void CancelPushNotification(string notificationId);
        void CancelAllPushNotifications();
    }
}
