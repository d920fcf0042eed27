// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init does the
// platform's part for Xamarin.Forms core (platform services on Android.Phone's main thread, device
// info, system resources, dialogs handed to Android.Phone), and FormsAppCompatActivity starts the
// application and marks each page it shows as platform-enabled, as its renderers would. No renderer
// draws anything: Android.Phone is the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new StandInPlatformServices();
            Device.Info = new StandInDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, StandInSystemResourcesProvider>();
            Android.Phone.ListenForDialogs();
        }

        sealed class StandInSystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class StandInDeviceInfo : DeviceInfo
        {
            public StandInDeviceInfo() => CurrentOrientation = DeviceOrientation.Portrait;

            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(411.43, 731.43);
            public override double ScalingFactor => 2.625;
        }

        /// <summary>Drives animations from a timer on the main thread.</summary>
        sealed class StandInTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer() =>
                timer = new Timer(_ => Android.Phone.Post(() => SendSignals()), null, 0, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        sealed class StandInPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Android.Phone.IsMainThread;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => Android.Phone.NightMode ? OSAppTheme.Dark : OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Android.Phone.Post(action);

            public Ticker CreateTicker() => new StandInTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using var md5 = MD5.Create();
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public Color GetNamedColor(string name) => Color.Default;

            // Android's sizes in dp.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 14,
                NamedSize.Medium => 17,
                NamedSize.Large => 22,
                NamedSize.Body => 16,
                NamedSize.Caption => 12,
                NamedSize.Title => 24,
                NamedSize.Subtitle => 16,
                _ => 14
            };

            /// <summary>
            /// Always reports a zero size in this stub, whereas Xamarin.Forms on Android measures
            /// the view's native renderer. Layouts that size to native content therefore get
            /// nothing.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(0, 0));

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using var client = new HttpClient();
                var response = await client.GetAsync(uri, cancellationToken);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync();
            }

            /// <summary>
            /// Throws in this stub, whereas the Android platform returns the app's isolated storage
            /// file. Any code that stores data through it fails here.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>
            /// Throws in this stub, whereas Android opens the address through the system.
            /// Device.OpenUri ends up here.
            /// </summary>
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();

            public void QuitApplication()
            {
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Android.Phone.Post(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        bool sleeping;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>Shows the application's MainPage and tracks the pages it shows from then on.</summary>
        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            global::Android.Phone.Show(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (sleeping)
            {
                sleeping = false;
                application?.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            sleeping = true;
            application?.SendSleep();
        }
    }
}
