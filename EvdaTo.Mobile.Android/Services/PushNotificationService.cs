/*
 * Receives Firebase Cloud Messaging data messages on Android, turns them into system
 * notifications, and also implements the shared IPushNotificationService. OnMessageReceived hands
 * a message to ProcessMessage only while the session service reports an active session.
 * ProcessMessage then either cancels a notification the server marks dismissed, or shows a new one
 * when the app is not in the foreground. Server string ids are paired with random int ids in a
 * static map that both Notify and Cancel read. Initialize must run first with the MainActivity,
 * because the Play Services check, channel creation and CancelAllPushNotifications all use it.
 */
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Android.Util;
using Android.Widget;
using AndroidX.Core.App;
using Firebase.Iid;
using Firebase.Messaging;
using System;
using System.Collections.Concurrent;
using Xamarin.Forms;
using EvdaTo.Mobile.Services;

namespace EvdaTo.Mobile.Android.Services
{
    /// <summary>
    /// Android creates this service itself for incoming FCM intents, so mainActivity and the shown
    /// ids are static. Notifications are built on the application's context, which exists even
    /// when no activity has started.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class PushNotificationService : FirebaseMessagingService, IPushNotificationService
    {
        private const string ChannelId = "EvdaToNotificationChannel";
        private static MainActivity mainActivity;

        // Maps the server's string notification id to the int id Android needs for Notify and
        // Cancel, for every instance of the service in the process. Entries are never removed, so
        // a repeated id is shown only once per process.
        private static readonly ConcurrentDictionary<string, int> notificationIds = new ConcurrentDictionary<string, int>();

        // Android constructs this service itself, so the token is read here only to log it and is
        // not stored.
        public PushNotificationService()
        {
            string token = FirebaseInstanceId.Instance.Token;

            Log.Debug(nameof(PushNotificationService), "Google Play device token: " + token);
        }

        #region IPushNotificationService

        // The token lives in the session service rather than in this class, so instances built by
        // Android and by DependencyService see the same value.
        private string ActiveDeviceToken
        {
            get => DependencyService.Get<ISessionService>().PushNotificationDeviceToken;
            set => DependencyService.Get<ISessionService>().PushNotificationDeviceToken = value;
        }

        public int PushNotificationsClientVersion => 1;

        public string DeviceToken => ActiveDeviceToken;

        public int BadgeIndicator { get; set; }

        public void Initialize(object sender)
        {
            // Stored in a static field so that later instances, including ones Android creates for
            // incoming messages, can reach the activity.
            mainActivity = (MainActivity)sender;

            // The result is discarded; the call logs the outcome and, on an unresolvable error,
            // closes the main activity.
            _ = IsPlayServicesAvailable();
            CreatePushNotificationChannel();
        }

        public void ProcessMessage(object message)
        {
            var receivedMessage = (RemoteMessage)message;

            // Messages without a data payload carry nothing this method reads, so they are logged
            // and dropped.
            if (receivedMessage.Data == null || receivedMessage.Data.Count == 0)
            {
                Log.Debug(nameof(PushNotificationService), "Received a push notification that contained no data from: " + receivedMessage.From);

                return;
            }

            // Only "Notification" is handled; any other messageType value is logged as a warning
            // and ignored.
            switch (receivedMessage.Data["messageType"])
            {
                case "Notification":
                    string notificationId = receivedMessage.Data["notificationId"];

                    // A missing or unparseable value leaves dismissed false, so the message is
                    // treated as a new notification.
                    _ = bool.TryParse(receivedMessage.Data["notificationIsDismissed"], out bool dismissed);

                    if (dismissed)
                    {
                        CancelPushNotification(notificationId);

                        return;
                    }

                    // An id already in the map was shown earlier in this process, so a repeated
                    // delivery does not post a second notification.
                    if (notificationIds.ContainsKey(notificationId))
                    {
                        return;
                    }

                    string notificationPriority = receivedMessage.Data["notificationPriority"];
                    string messageBody = receivedMessage.Data["notificationMessage"];

                    // In the foreground nothing is shown and the id is not recorded, so a later
                    // copy received in the background will still appear.
                    if (!IsApplicationInForeground())
                    {
                        ShowPushNotification(notificationId, notificationPriority, messageBody);
                    }

                    break;

                default:
                    Log.Warn(nameof(PushNotificationService), "Unknown type of notification was received from: " + receivedMessage.From);

                    break;
            }
        }

        public void RegisterDeviceToken(object newDeviceToken)
        {
            ActiveDeviceToken = (string)newDeviceToken;
        }

        public void CancelPushNotification(string notificationId)
        {
            // -1 marks an id this process never showed; real ids from Random.Next are never
            // negative.
            int intId = notificationIds.GetValueOrDefault(notificationId, -1);

            if (intId < 0)
            {
                return;
            }

            NotificationManager notificationManager = NotificationManager.FromContext(global::Android.App.Application.Context);

            notificationManager.Cancel(intId);

            Log.Debug(nameof(PushNotificationService), $"Dismissed notificationId: '{notificationId}'");
        }

        public void CancelAllPushNotifications()
        {
            // Unlike CancelPushNotification, this uses mainActivity as its context, so Initialize
            // must have run first.
            NotificationManager notificationManager = NotificationManager.FromContext(mainActivity);

            notificationManager.CancelAll();
        }
        #endregion IPushNotificationService

        #region FirebaseMessagingService

        public override void OnMessageReceived(RemoteMessage message)
        {
            var sessionService = DependencyService.Get<ISessionService>();
            // With no active session the message is dropped before ProcessMessage, so nothing is
            // shown or cancelled.
            if (!sessionService.IsSessionActive())
            {
                return;
            }

            base.OnMessageReceived(message);
            ProcessMessage(message);
        }

        public override void OnNewToken(string token)
        {
            // A refreshed token replaces the stored one, and DeviceToken returns it from then on.
            RegisterDeviceToken(token);
        }

        #endregion FirebaseMessagingService

        // Returns false on any non-success code; a user-resolvable error is only logged, while any
        // other error also finishes the main activity.
        private bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(mainActivity);

            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    Log.Debug(nameof(PushNotificationService), GoogleApiAvailability.Instance.GetErrorString(resultCode));
                }
                else
                {
                    Log.Debug(nameof(PushNotificationService), "This device is not supported");

                    mainActivity.Finish();
                }

                return false;
            }
            else
            {
                Log.Debug(nameof(PushNotificationService), "Google Play Services is available.");

                return true;
            }
        }

        private void CreatePushNotificationChannel()
        {
            // Notification channels exist only from Android 8.0 (API 26); on older versions the
            // builder posts without one.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            // The channel id doubles as its user-visible name, and ShowPushNotification posts to
            // the same id.
            var notificationChannel = new NotificationChannel(ChannelId, ChannelId, NotificationImportance.Default)
            {
                Description = string.Empty
            };

            var notificationManager = (NotificationManager)mainActivity.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(notificationChannel);
        }

        private void ShowPushNotification(string notificationId, string priority, string messageBody)
        {
            // Random.Next gives a value from 0 up to int.MaxValue - 1, which keeps the -1 marker
            // in CancelPushNotification distinct from any real id.
            int intId = new Random().Next();

            // Try - fails silently on collision in very rare cases.
            notificationIds.TryAdd(notificationId, intId);

            var intent = new Intent(global::Android.App.Application.Context, typeof(MainActivity));
            intent.PutExtra("notificationId", notificationId);

            // If MainActivity is already in the task, the activities above it are closed when the
            // notification is tapped.
            intent.AddFlags(ActivityFlags.ClearTop);
            // The notification's own id is the request code, so each notification keeps its own
            // PendingIntent and a tap opens the app with that notification's id.
            var pendingIntent = PendingIntent.GetActivity(global::Android.App.Application.Context, intId, intent, PendingIntentFlags.UpdateCurrent);

            var notificationBuilder = new NotificationCompat.Builder(global::Android.App.Application.Context, ChannelId);

            // The server priority appears only in the title text; auto-cancel removes the
            // notification on tap, and no timestamp is shown.
            notificationBuilder.SetContentTitle($"Priority: {priority}")
                .SetSmallIcon(Resource.Drawable.AppIcon)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetShowWhen(false)
                .SetContentIntent(pendingIntent);

            NotificationManager notificationManager = NotificationManager.FromContext(global::Android.App.Application.Context);

            notificationManager.Notify(intId, notificationBuilder.Build());
        }

        private bool IsApplicationInForeground()
        {
            var runningProcInfo = new ActivityManager.RunningAppProcessInfo();

            ActivityManager.GetMyMemoryState(runningProcInfo);

            // The process counts as foreground only at Importance.Foreground; any lower
            // importance, such as visible or background, lets notifications show.
            return runningProcInfo.Importance == Importance.Foreground;
        }
    }
}
