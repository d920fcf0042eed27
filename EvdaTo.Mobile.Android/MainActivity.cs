/*
 * Android launcher activity that starts crash reporting, hooks three global exception sources,
 * sets up Forms and its plugins, registers platform services, loads the shared App and keeps the
 * Forms theme in step with the system night mode. The handlers are attached in OnCreate and
 * removed in OnDestroy, so each activity instance holds only its own subscriptions. On a fatal
 * error, each handler logs the user out synchronously and then throws a new ApplicationException.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.OS;
using FFImageLoading.Forms.Platform;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using EvdaTo.Mobile.Android.Services;
using EvdaTo.Mobile.Helpers;
using EvdaTo.Mobile.Models.Constants;
using EvdaTo.Mobile.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Android.App.Application;

namespace EvdaTo.Mobile.Android
{
    /// <summary>
    /// Orientation and screen-size changes are handled in place, so rotating does not recreate the
    /// activity or rerun OnCreate.
    /// </summary>
    [global::Android.App.Activity(Label = "EvdaTo", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true,
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Started before anything else in OnCreate, so errors raised later in startup can be
            // reported.
            AppCenter.Start("{APPCENTER_APP_SECRET}",typeof(Analytics), typeof(Crashes));
            
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentOnUnhandledException;
            
            // Both layouts are assigned before base.OnCreate, which reads them when it builds the
            // Forms activity.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            // Essentials, Forms and the image renderer are initialized before LoadApplication
            // builds the App's pages.
            Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            CachedImageRenderer.Init(true);

            DependencyService.Register<ICookieService, CookieService>();
            DependencyService.Register<IToastService, ToastService>();
            DependencyService.Register<IPushNotificationService, PushNotificationService>();

            // The push service is resolved right after registration and given this activity before
            // the App loads.
            var pushService = DependencyService.Get<IPushNotificationService>();
            pushService.Initialize(this);

            LoadApplication(new App());
            
            UserDialogs.Init(() => this);
            SetAppTheme();
        }

        protected override void OnResume()
        {
            base.OnResume();
            
            SetAppTheme();
        }

        protected override void OnDestroy()
        {
            // Finished (back) or recreated: the static handlers let this activity go, and the next
            // one attaches its own in OnCreate.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException -= TaskSchedulerOnUnobservedTaskException;
            global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironmentOnUnhandledException;

            base.OnDestroy();
        }

        private void AndroidEnvironmentOnUnhandledException(object sender,
            global::Android.Runtime.RaiseThrowableEventArgs e)
        {
            Crashes.TrackError(e.Exception);
            Logout();
            // Once the error is tracked and the user is logged out, the original exception is
            // replaced by a generic ApplicationException.
            throw new ApplicationException("Error");
        }

        private void TaskSchedulerOnUnobservedTaskException(object sender,
            UnobservedTaskExceptionEventArgs e)
        {
            // An unobserved task failure whose inner exception is ObjectDisposedException is
            // ignored, with no report and no logout.
            if (e.Exception.InnerException is ObjectDisposedException)
            {
                return;
            }

            Crashes.TrackError(e.Exception);
            Logout();
            throw new ApplicationException("Error");
        }

        private void CurrentDomainOnUnhandledException(object sender,
            UnhandledExceptionEventArgs e)
        {
            // Unlike the other two handlers, this one does not send the exception to Crashes
            // before logging out.
            Logout();
            throw new ApplicationException("Error");
        }

        private void Logout()
        {
            var authService = DependencyService.Get<IAuthenticationService>();
            if (authService != null)
            {
                // Blocks until LogoutAsync completes, so the logout finishes before the calling
                // handler throws.
                TaskHelper.RunSynchronously(() => authService.LogoutAsync());
            }
        }

        private void SetAppTheme()
        {
            AppTheme uiTheme;
            if (Resources.Configuration.UiMode.HasFlag(global::Android.Content.Res.UiMode.NightYes))
            {
                uiTheme = AppTheme.Dark;
            }
            else
            {
                uiTheme = AppTheme.Light;
            }

            // Resources are swapped only when the detected theme differs from App.AppTheme; for
            // example, stored Dark with the system in day mode loads LightTheme, while a matching
            // theme changes nothing.
            if (uiTheme != App.AppTheme && uiTheme == AppTheme.Light)
            {
                Xamarin.Forms.Application.Current.Resources = new LightTheme();
            }

            if (uiTheme != App.AppTheme && uiTheme == AppTheme.Dark)
            {
                Xamarin.Forms.Application.Current.Resources = new DarkTheme();
            }

            // Stored so the next call, such as one from OnResume, compares against the theme now
            // applied.
            App.AppTheme = uiTheme;
        }
    }
}
