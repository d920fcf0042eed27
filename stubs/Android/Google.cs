// Stand-in for AndroidX.Core.App (NotificationCompat), Firebase.Iid, Firebase.Messaging and
// Android.Gms.Common (Google Play services): the notification builder, the phone's push token, the
// messaging service base Firebase delivers messages to (Android.Phone.DeliverPushMessage) and Play
// services' answer (available).
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
            }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            // The shade here shows a notification's title and text only.
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetShowWhen(bool show) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;

            public Notification Build() => notification;
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>The phone's push token (Android.Phone.PushToken).</summary>
        public string Token => Android.Phone.PushToken;
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage
    {
        internal RemoteMessage(IDictionary<string, string> data, string from)
        {
            Data = data;
            From = from;
        }

        public IDictionary<string, string> Data { get; }
        public string From { get; }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
    }

    /// <summary>The stand-in phone has Play services, so the answer is always Success.</summary>
    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        // Missing (1), an update required (2) and disabled (3) are what the user can mend.
        public bool IsUserResolvableError(int errorCode) => errorCode is 1 or 2 or 3;

        public string GetErrorString(int errorCode) => "Play services error " + errorCode;
    }
}
