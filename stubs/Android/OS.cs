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
        O = 26,
        R = 30
    }

    public static class Build
    {
        /// <summary>The stand-in phone runs Android 11 (API 30).</summary>
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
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
        Toast(string text) => Text = text;

        public string Text { get; }

        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration) => new Toast(text);

        /// <summary>Shown on the phone: recorded in Android.Phone.Toasts.</summary>
        public void Show() => Phone.Show(this);
    }
}

namespace Android.Net
{
    public class Uri
    {
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Notification = 2
    }

    public class Ringtone
    {
        /// <summary>Played on the phone: recorded in Android.Phone.RingtonesPlayed.</summary>
        public void Play() => Phone.Play(this);
    }

    /// <summary>The stand-in phone has one tone of each type, so the uri names nothing more; with
    /// Android.Phone.HasNotificationTone off there is none, and GetRingtone returns null.</summary>
    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => new Android.Net.Uri();

        public static Ringtone GetRingtone(Android.Content.Context context, Android.Net.Uri uri) => Phone.HasNotificationTone ? new Ringtone() : null;
    }
}

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) => Exception = exception;

        public Exception Exception { get; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised for an exception nothing caught on the app's threads (Android.Phone.RaiseUnhandledException).</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void Raise(Exception exception) =>
            UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(exception));

        internal static void Clear() => UnhandledExceptionRaiser = null;
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
    }

    /// <summary>The WebView's cookie store; clearing it is recorded in Android.Phone.CookiesCleared.</summary>
    public class CookieManager
    {
        public static CookieManager Instance { get; } = new CookieManager();

        public void RemoveAllCookies(IValueCallback callback) => Phone.ClearCookies();

        public void Flush()
        {
        }
    }
}
