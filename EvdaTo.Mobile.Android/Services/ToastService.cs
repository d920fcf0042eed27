/*
 * Shows Android toast messages from shared code, optionally followed by the default notification
 * tone. Both public methods pass only the message and a length to ShowMessage, which does nothing
 * unless the app process is in the foreground.
 */
using Android.App;
using Android.Media;
using System;
using EvdaTo.Mobile.Services;

namespace EvdaTo.Mobile.Android.Services
{
    public class ToastService : IToastService
    {
        /// <summary>
        /// The title argument is not passed on; only the message text appears in the toast.
        /// </summary>
        public void ShowLongMessage(string title, string message, bool playSound)
        {
            ShowMessage(message, global::Android.Widget.ToastLength.Long, playSound);
        }

        public void ShowShortMessage(string title, string message, bool playSound)
        {
            ShowMessage(message, global::Android.Widget.ToastLength.Short, playSound);
        }

        private void ShowMessage(string message, global::Android.Widget.ToastLength toastLength, bool playSound)
        {
            // When the app is not in the foreground the toast and sound are skipped, not queued,
            // so the message is lost.
            if (!IsApplicationInForeground())
            {
                return;
            }

            // The application context is used, so no activity reference is needed to show the
            // toast.
            global::Android.Widget.Toast.MakeText(global::Android.App.Application.Context, message, toastLength).Show();

            if (playSound)
            {
                PlaySound();
            }
        }

        private bool IsApplicationInForeground()
        {
            var runningProcInfo = new ActivityManager.RunningAppProcessInfo();

            ActivityManager.GetMyMemoryState(runningProcInfo);

            return runningProcInfo.Importance == Importance.Foreground;
        }

        private void PlaySound()
        {
            // Uses the user's default notification tone; GetRingtone returns null when no tone is
            // available, and then nothing plays.
            global::Android.Net.Uri toneUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            Ringtone ringtone = RingtoneManager.GetRingtone(global::Android.App.Application.Context, toneUri);

            ringtone?.Play();
        }
    }
}
