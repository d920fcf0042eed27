// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res (Android SDK): contexts,
// intents, the activity's configuration (night mode comes from Android.Phone.NightMode).
using System;

namespace Android.Content
{
    public abstract class Context
    {
        public const string NotificationService = "notification";

        public object GetSystemService(string name) =>
            name == NotificationService ? Android.App.NotificationManager.FromContext(this) : null;
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000
    }

    /// <summary>Only a notification's tap would send one (Android.App.PendingIntent), and nothing taps
    /// here, so nothing of it is kept.</summary>
    public class Intent
    {
        public Intent(Context packageContext, Type type)
        {
        }

        public Intent PutExtra(string name, string value) => this;

        public Intent AddFlags(ActivityFlags flags) => this;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode
    {
        NightNo = 0x10,
        NightYes = 0x20
    }

    public class Configuration
    {
        public UiMode UiMode => Phone.NightMode ? UiMode.NightYes : UiMode.NightNo;
    }

    public class Resources
    {
        public Configuration Configuration { get; } = new Configuration();
    }
}
