// Stand-in for Android.OS, Android.Util, Android.Widget, Android.Media, Android.Net, Android.Runtime
// and Android.Webkit (Android SDK / Xamarin.Android): bundles, the SDK version, the log, toasts,
// ringtones, uris, the unhandled-exception event and the WebView's cookie store. What the phone shows
// or plays is recorded on Android.Phone.
using System;

namespace Android.OS
{
    public sealed class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Phone.SdkVersion;
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Warn(string tag, string msg) => Write("W", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine($"{level}/{tag}: {msg}");
            return 0;
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast
    {
        Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }
        public ToastLength Duration { get; }

        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration) =>
            new Toast(text, duration);

        /// <summary>Shown on the phone: recorded in Android.Phone.Toasts.</summary>
        public void Show() => Phone.Show(this);
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string value;

        Uri(string value) => this.value = value;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => value;
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4
    }

    public class Ringtone
    {
        internal Ringtone(Android.Net.Uri uri) => Uri = uri;

        public Android.Net.Uri Uri { get; }

        /// <summary>Played on the phone: recorded in Android.Phone.RingtonesPlayed.</summary>
        public void Play() => Phone.Play(this);
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
            Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Notification ? "notification_sound" : type.ToString().ToLowerInvariant()));

        public static Ringtone GetRingtone(Android.Content.Context context, Android.Net.Uri uri) => new Ringtone(uri);
    }
}

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) => Exception = exception;

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised for an exception nothing caught on the app's threads (Android.Phone.RaiseUnhandledException).</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool Raise(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }

        internal static void Clear() => UnhandledExceptionRaiser = null;
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(object value);
    }

    /// <summary>The WebView's cookie store; clearing it is recorded in Android.Phone.CookiesCleared.</summary>
    public class CookieManager
    {
        public static CookieManager Instance { get; } = new CookieManager();

        public void RemoveAllCookies(IValueCallback callback)
        {
            Phone.ClearCookies();
            callback?.OnReceiveValue(true);
        }

        public void Flush()
        {
        }
    }
}
