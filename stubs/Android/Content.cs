// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res (Android SDK): contexts,
// intents, the activity's configuration (night mode comes from Android.Phone.NightMode).
using System;
using System.Collections.Generic;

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
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public class Intent
    {
        public Intent(Context packageContext, Type type) => ComponentType = type;

        /// <summary>Stand-in only: the activity class the intent starts.</summary>
        public Type ComponentType { get; }

        public ActivityFlags Flags { get; private set; }

        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value : null;

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }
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
        TypeNormal = 0x01,
        NightNo = 0x10,
        NightYes = 0x20
    }

    public class Configuration
    {
        public UiMode UiMode => UiMode.TypeNormal | (Phone.NightMode ? UiMode.NightYes : UiMode.NightNo);
    }

    public class Resources
    {
        public Configuration Configuration { get; } = new Configuration();
    }
}
