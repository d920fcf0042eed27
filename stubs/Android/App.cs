// Stand-in for Android.App (Android SDK): the activity and service bases, the application context,
// the notification manager, channels and pending intents, and the process importance MainActivity,
// PushNotificationService and ToastService read. What a phone would show or do is kept on Android.Phone.
using System;
using System.Collections.Generic;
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

        /// <summary>True once Finish was called.</summary>
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }

        public void Finish() => IsFinishing = true;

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
        Visible = 200,
        Service = 300,
        Cached = 400,
        Gone = 1000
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
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    /// <summary>A built notification, as NotificationCompat.Builder leaves it.</summary>
    public class Notification
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public int SmallIcon { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public bool ShowWhen { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
    }

    /// <summary>Posts to and cancels from the phone's notification shade (Android.Phone.Notifications).</summary>
    public class NotificationManager
    {
        static readonly NotificationManager Instance = new NotificationManager();

        public static NotificationManager FromContext(Context context) => Instance;

        public void CreateNotificationChannel(NotificationChannel channel) => Phone.AddChannel(channel);

        public void Notify(int id, Notification notification) => Phone.Post(id, notification);

        public void Cancel(int id) => Phone.CancelNotification(id);

        public void CancelAll() => Phone.CancelAllNotifications();
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000
    }

    /// <summary>
    /// One pending intent per target and request code, as Android keeps them: UpdateCurrent puts the
    /// new intent's extras into the existing one.
    /// </summary>
    public class PendingIntent
    {
        internal static readonly Dictionary<(Type, int), PendingIntent> Existing = new Dictionary<(Type, int), PendingIntent>();

        PendingIntent(Intent intent) => Intent = intent;

        /// <summary>Stand-in only: the intent that a tap would send.</summary>
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (Existing)
            {
                var key = (intent.ComponentType, requestCode);
                if (!Existing.TryGetValue(key, out var pending) || flags.HasFlag(PendingIntentFlags.CancelCurrent))
                    Existing[key] = pending = new PendingIntent(intent);
                else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                    pending.Intent = intent;
                return pending;
            }
        }
    }
}
