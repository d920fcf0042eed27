// Stand-in for Android.App (Android SDK): the activity and service bases, the application context,
// the notification manager, channels and pending intents, and the process importance MainActivity,
// PushNotificationService and ToastService read. What a phone would show or do is kept on Android.Phone.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
    }

    /// <summary>The app's process-wide context.</summary>
    public class Application : Context
    {
        internal static readonly Application Instance = new Application();

        public static Context Context => Instance;
    }

    /// <summary>
    /// An activity; Android.Phone.Launch drives its lifecycle as Android's launcher does
    /// (OnCreate, OnStart, OnResume; OnPause when it leaves the screen).
    /// </summary>
    public class Activity : Context
    {
        public Resources Resources { get; } = new Resources();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }

        /// <summary>The stand-in phone has Play services, so nothing calls this here.</summary>
        public void Finish() { }

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
    }

    public class Service : Context
    {
    }

    public enum Importance
    {
        Foreground = 100,
        Cached = 400
    }

    public class ActivityManager
    {
        public class RunningAppProcessInfo
        {
            public Importance Importance { get; set; }
        }

        /// <summary>This process's importance: Foreground while the phone shows the app.</summary>
        public static void GetMyMemoryState(RunningAppProcessInfo outState) =>
            outState.Importance = Phone.InForeground ? Importance.Foreground : Importance.Cached;
    }

    public enum NotificationImportance
    {
        Default = 3
    }

    /// <summary>The shade here has no per-channel settings, so nothing of a channel is kept.</summary>
    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
        }

        public string Description { get; set; }
    }

    /// <summary>A built notification: what the shade shows of it.</summary>
    public class Notification
    {
        public string Title { get; internal set; }
        public string Text { get; internal set; }
    }

    /// <summary>Posts to and cancels from the phone's notification shade (Android.Phone.Notifications).</summary>
    public class NotificationManager
    {
        static readonly NotificationManager Instance = new NotificationManager();

        public static NotificationManager FromContext(Context context) => Instance;

        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        public void Notify(int id, Notification notification) => Phone.Post(id, notification);

        public void Cancel(int id) => Phone.CancelNotification(id);

        public void CancelAll() => Phone.CancelAllNotifications();
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x08000000
    }

    /// <summary>What a tap on a notification would send; nothing taps one here, so nothing is kept.</summary>
    public class PendingIntent
    {
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent();
    }
}
