// Stand-in for the phone itself and its user: Android's main thread (a single thread with its own
// synchronization context, as the Android looper is), the launcher, the screen (the Xamarin.Forms
// pages the app shows and the dialogs waiting for a tap), the notification shade, toasts and
// sounds, the WebView's cookie store, Firebase's deliveries, and what the user sets (foreground,
// night mode, the network). Tests and the launcher drive the app through it; Reset() is a fresh
// phone (and a fresh app process).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.App;
using Android.Media;
using Android.Widget;
using Firebase.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android
{
    enum DialogKind
    {
        Alert,
        ActionSheet,
        Prompt
    }

    /// <summary>An alert, action sheet or prompt on the screen, waiting for the user.</summary>
    public sealed class Dialog
    {
        readonly DialogKind kind;
        readonly string accept;
        readonly string initialValue;
        readonly Action<string> answer;

        Dialog(DialogKind kind, string title, string message, string accept, IEnumerable<string> buttons, Action<string> answer,
            string initialValue = null)
        {
            this.kind = kind;
            Title = title;
            Message = message;
            this.accept = accept;
            Buttons = buttons.Where(b => b != null).ToList();
            this.answer = answer;
            this.initialValue = initialValue;
        }

        internal Dialog(AlertArguments a)
            : this(DialogKind.Alert, a.Title, a.Message, a.Accept, new[] { a.Accept, a.Cancel },
                b => a.SetResult(b != null && b == a.Accept)) { }

        internal Dialog(ActionSheetArguments a)
            : this(DialogKind.ActionSheet, a.Title, null, null,
                new[] { a.Destruction }.Concat(a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Cancel }), a.SetResult) { }

        internal Dialog(PromptArguments a)
            : this(DialogKind.Prompt, a.Title, a.Message, a.Accept, new[] { a.Accept, a.Cancel }, a.SetResult, a.InitialValue) { }

        public string Title { get; }
        public string Message { get; }
        /// <summary>What can be tapped, top to bottom (an action sheet's destruction first, cancel last).</summary>
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>Taps a button: an alert answers true for Accept, false for Cancel; an action sheet
        /// answers the button's text; a prompt answers its initial text for Accept, null for Cancel.</summary>
        public void Tap(string button)
        {
            if (!Buttons.Contains(button))
                throw new ArgumentException($"No button '{button}' on {this}");
            Answer(kind == DialogKind.Prompt ? (button == accept ? initialValue ?? "" : null) : button);
        }

        /// <summary>Prompt only: types the text and taps Accept.</summary>
        public void Enter(string text)
        {
            if (kind != DialogKind.Prompt)
                throw new InvalidOperationException($"Not a prompt: {this}");
            Answer(text);
        }

        /// <summary>The back button: an alert answers false, an action sheet or prompt null.</summary>
        public void Dismiss() => Answer(null);

        void Answer(string value)
        {
            Phone.Remove(this);
            answer(value);
        }

        public override string ToString() => $"{kind} '{Title}': {Message} [{string.Join(" | ", Buttons)}]";
    }

    public static class Phone
    {
        static readonly object Sync = new object();
        static readonly object DialogSubscriber = new object();
        static MainLooper looper = new MainLooper();

        static readonly List<Exception> crashes = new List<Exception>();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly List<Toast> toasts = new List<Toast>();
        static readonly Dictionary<int, Notification> notifications = new Dictionary<int, Notification>();
        static readonly List<Notification> cancelledNotifications = new List<Notification>();
        static readonly List<Ringtone> ringtones = new List<Ringtone>();
        static int cookiesCleared;
        static FirebaseMessagingService messagingService;
        static bool tokenDelivered;

        public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(15);

        #region The phone's state

        /// <summary>Whether the app is in front (set by SendToBackground/BringToFront).</summary>
        public static bool InForeground { get; private set; } = true;
        /// <summary>The system's dark theme: Configuration.UiMode has NightYes.</summary>
        public static bool NightMode { get; set; }
        /// <summary>Whether a default notification tone is set.</summary>
        public static bool HasNotificationTone { get; set; } = true;
        /// <summary>The phone's Firebase push token.</summary>
        public static string PushToken { get; private set; } = NewToken();

        /// <summary>The network; a change raises Xamarin.Essentials' ConnectivityChanged.</summary>
        public static Xamarin.Essentials.NetworkAccess NetworkAccess
        {
            get => Xamarin.Essentials.Connectivity.NetworkAccess;
            set => Xamarin.Essentials.Connectivity.SetNetworkAccess(value);
        }

        #endregion

        #region Main thread

        public static bool IsMainThread => looper.IsCurrent;

        /// <summary>Queues the action on the main thread (Device.BeginInvokeOnMainThread).</summary>
        public static void Post(Action action) => looper.Post(_ => action(), null);

        /// <summary>Runs the action on the main thread and waits for it; its exception is rethrown here.</summary>
        public static void Run(Action action, TimeSpan? timeout = null) => Run<object>(() => { action(); return null; }, timeout);

        public static T Run<T>(Func<T> func, TimeSpan? timeout = null)
        {
            if (IsMainThread)
                return func();
            T result = default;
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            looper.Post(_ =>
            {
                try { result = func(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            }, null);
            if (!done.Wait(timeout ?? DefaultTimeout))
                throw new TimeoutException("The main thread is busy.");
            error?.Throw();
            return result;
        }

        /// <summary>Exceptions nothing caught on the main thread, as the app would have crashed with them
        /// (after AndroidEnvironment.UnhandledExceptionRaiser ran; what its handlers threw is here too).</summary>
        public static IReadOnlyList<Exception> Crashes { get { lock (Sync) return crashes.ToList(); } }

        static void Crash(Exception e)
        {
            lock (Sync)
                crashes.Add(e);
            try
            {
                Android.Runtime.AndroidEnvironment.Raise(e);
            }
            catch (Exception handlerError)
            {
                lock (Sync)
                    crashes.Add(handlerError);
            }
        }

        /// <summary>Raises AndroidEnvironment.UnhandledExceptionRaiser as Android does for an uncaught
        /// exception; what a handler throws reaches the caller.</summary>
        public static void RaiseUnhandledException(Exception exception) => Android.Runtime.AndroidEnvironment.Raise(exception);

        sealed class MainLooper : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            readonly Thread thread;

            public MainLooper()
            {
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }

            public bool IsCurrent => Thread.CurrentThread == thread;

            void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state) in queue.GetConsumingEnumerable())
                {
                    try { callback(state); }
                    catch (Exception e) { Crash(e); }
                }
            }

            public void Quit() => queue.CompleteAdding();

            public override void Post(SendOrPostCallback d, object state)
            {
                try { queue.Add((d, state)); }
                catch (InvalidOperationException) { } // the old process is gone
            }

            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        #endregion

        #region Launcher and screen

        /// <summary>The activity on the screen.</summary>
        public static Activity Activity { get; private set; }

        /// <summary>Starts the activity as Android's launcher does (OnCreate, OnStart, OnResume on the main
        /// thread); Firebase then hands the app its token (OnNewToken) once per process.</summary>
        public static T Launch<T>() where T : Activity, new()
        {
            var activity = Run(() =>
            {
                var a = new T();
                Activity = a;
                a.PerformCreate(null);
                a.PerformStart();
                a.PerformResume();
                return a;
            }, TimeSpan.FromMinutes(1));
            if (!tokenDelivered)
            {
                tokenDelivered = true;
                MessagingService().OnNewToken(PushToken);
            }
            return activity;
        }

        /// <summary>The user leaves the app (OnPause).</summary>
        public static void SendToBackground()
        {
            InForeground = false;
            if (Activity != null)
                Run(Activity.PerformPause);
        }

        /// <summary>The user returns to the app (OnResume).</summary>
        public static void BringToFront()
        {
            InForeground = true;
            if (Activity != null)
                Run(Activity.PerformResume);
        }

        /// <summary>The application's MainPage.</summary>
        public static Page Screen => Xamarin.Forms.Application.Current?.MainPage;

        /// <summary>The page the user sees: the top modal page, else inside MainPage the flyout's detail
        /// (its flyout while presented), a navigation page's current page, a tabbed page's current tab.</summary>
        public static Page VisiblePage
        {
            get
            {
                var page = Screen;
                if (page == null)
                    return null;
                var modal = page.Navigation.ModalStack.LastOrDefault();
                if (modal != null)
                    page = modal;
                while (true)
                {
                    var inner = page switch
                    {
                        FlyoutPage f => f.IsPresented ? f.Flyout : f.Detail,
                        NavigationPage n => n.CurrentPage,
                        TabbedPage t => t.CurrentPage,
                        _ => null
                    };
                    if (inner == null)
                        return page;
                    page = inner;
                }
            }
        }

        /// <summary>The element and everything in it, in the logical tree's order (what the screen draws).</summary>
        public static IEnumerable<Element> Elements(Element root)
        {
            if (root == null)
                yield break;
            yield return root;
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
                foreach (var element in Elements(child))
                    yield return element;
        }

        /// <summary>What the screen shows: the visible page's type and title, its labels' and buttons'
        /// texts, and any dialog waiting for the user. Read it on the main thread (Run).</summary>
        public static string Describe()
        {
            var page = VisiblePage;
            var lines = new List<string> { $"{page?.GetType().Name}: {page?.Title}" };
            foreach (var element in Elements(page))
            {
                if (element is Label label && !string.IsNullOrEmpty(label.Text ?? label.FormattedText?.ToString()))
                    lines.Add("  label  " + (label.Text ?? label.FormattedText.ToString()));
                else if (element is Button button)
                    lines.Add("  button " + button.Text);
            }
            lines.AddRange(Dialogs.Select(d => "  dialog " + d));
            return string.Join(System.Environment.NewLine, lines);
        }

        /// <summary>Called by LoadApplication: every page the application shows from now on is
        /// platform-enabled, and appears and disappears, as a renderer would make it.</summary>
        internal static void Show(Xamarin.Forms.Application application)
        {
            application.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                {
                    Enable(application.MainPage);
                    Attach();
                }
            };
            application.DescendantAdded += (_, e) =>
            {
                Enable(e.Element);
                Attach();
            };
            application.DescendantRemoved += (_, e) => Attach();
            application.ModalPushing += (_, e) => Enable(e.Modal);
            application.ModalPushed += (_, e) => Attach();
            application.ModalPopped += (_, e) => Attach();
            Enable(application.MainPage);
            Attach();
        }

        static HashSet<Page> attached = new HashSet<Page>();

        /// <summary>Once the change in hand is done, the pages now on the screen get Appearing and those
        /// gone from it Disappearing, as their renderers do when attached to and detached from the
        /// window: a flyout page's menu and detail, a navigation page's current page, the top modal
        /// page, which covers the rest.</summary>
        static void Attach() => Post(() =>
        {
            var screen = Screen;
            var now = new HashSet<Page>(OnScreen(screen?.Navigation.ModalStack.LastOrDefault() ?? screen));
            foreach (var page in attached.Where(p => !now.Contains(p)).ToList())
                page.SendDisappearing();
            foreach (var page in now.Where(p => !attached.Contains(p)).ToList())
                page.SendAppearing();
            attached = now;
        });

        static IEnumerable<Page> OnScreen(Page page) => page == null ? Enumerable.Empty<Page>() : new[] { page }.Concat(page switch
        {
            FlyoutPage f => OnScreen(f.Flyout).Concat(OnScreen(f.Detail)),
            NavigationPage n => OnScreen(n.CurrentPage),
            TabbedPage t => OnScreen(t.CurrentPage),
            _ => Enumerable.Empty<Page>()
        });

        static void Enable(Element element)
        {
            foreach (var page in Elements(element).OfType<Page>())
                page.IsPlatformEnabled = true;
        }

        #endregion

        #region Dialogs

        /// <summary>Alerts, action sheets and prompts waiting for the user, oldest first.</summary>
        public static IReadOnlyList<Dialog> Dialogs { get { lock (Sync) return dialogs.ToList(); } }

        /// <summary>Waits until a dialog is on the screen and returns the oldest.</summary>
        public static Dialog WaitForDialog(TimeSpan? timeout = null)
        {
            var end = DateTime.UtcNow + (timeout ?? DefaultTimeout);
            while (true)
            {
                lock (Sync)
                {
                    if (dialogs.Count > 0)
                        return dialogs[0];
                    if (crashes.Count > 0)
                        throw new InvalidOperationException("The app crashed.", crashes[0]);
                }
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"No dialog appeared; the screen shows {VisiblePage?.GetType().Name}.");
                Thread.Sleep(20);
            }
        }

        internal static void ListenForDialogs()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(DialogSubscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(DialogSubscriber, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(DialogSubscriber, Page.PromptSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(DialogSubscriber, Page.AlertSignalName, (_, a) => Add(new Dialog(a)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(DialogSubscriber, Page.ActionSheetSignalName, (_, a) => Add(new Dialog(a)));
            MessagingCenter.Subscribe<Page, PromptArguments>(DialogSubscriber, Page.PromptSignalName, (_, a) => Add(new Dialog(a)));
        }

        static void Add(Dialog dialog)
        {
            lock (Sync)
                dialogs.Add(dialog);
        }

        internal static void Remove(Dialog dialog)
        {
            lock (Sync)
                if (!dialogs.Remove(dialog))
                    throw new InvalidOperationException($"Already answered: {dialog}");
        }

        #endregion

        #region Notifications, toasts, sounds, cookies

        public static IReadOnlyList<Toast> Toasts { get { lock (Sync) return toasts.ToList(); } }

        /// <summary>The notification shade: posted notifications by id.</summary>
        public static IReadOnlyDictionary<int, Notification> Notifications { get { lock (Sync) return new Dictionary<int, Notification>(notifications); } }

        /// <summary>Notifications that were removed from the shade by Cancel or CancelAll, in order.</summary>
        public static IReadOnlyList<Notification> CancelledNotifications { get { lock (Sync) return cancelledNotifications.ToList(); } }

        public static IReadOnlyList<Ringtone> RingtonesPlayed { get { lock (Sync) return ringtones.ToList(); } }

        /// <summary>How many times the WebView's cookies were cleared.</summary>
        public static int CookiesCleared { get { lock (Sync) return cookiesCleared; } }

        internal static void Show(Toast toast) { lock (Sync) toasts.Add(toast); }
        internal static void Play(Ringtone ringtone) { lock (Sync) ringtones.Add(ringtone); }
        internal static void ClearCookies() { lock (Sync) cookiesCleared++; }

        internal static void Post(int id, Notification notification)
        {
            lock (Sync)
                notifications[id] = notification;
        }

        internal static void CancelNotification(int id)
        {
            lock (Sync)
                if (notifications.Remove(id, out var notification))
                    cancelledNotifications.Add(notification);
        }

        internal static void CancelAllNotifications()
        {
            lock (Sync)
            {
                cancelledNotifications.AddRange(notifications.Values);
                notifications.Clear();
            }
        }

        #endregion

        #region Firebase

        /// <summary>Firebase delivers a push message with this data payload to the app's messaging
        /// service (OnMessageReceived on this thread, not the main thread).</summary>
        public static void DeliverPushMessage(IDictionary<string, string> data, string from = "stand-in-sender") =>
            MessagingService().OnMessageReceived(new RemoteMessage(data, from));

        /// <summary>Android stops the idle messaging service; the next message starts a new instance.</summary>
        public static void StopMessagingService()
        {
            lock (Sync)
                messagingService = null;
        }

        /// <summary>Android keeps one instance of the service the manifest declares for MESSAGING_EVENT
        /// while it runs.</summary>
        static FirebaseMessagingService MessagingService()
        {
            lock (Sync)
            {
                if (messagingService == null)
                {
                    var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).First(t =>
                        !t.IsAbstract && typeof(FirebaseMessagingService).IsAssignableFrom(t)
                        && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains("com.google.firebase.MESSAGING_EVENT")));
                    messagingService = (FirebaseMessagingService)Activator.CreateInstance(type);
                }
                return messagingService;
            }
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static string NewToken() => "stand-in-push-token-" + Guid.NewGuid().ToString("N");

        #endregion

        /// <summary>A fresh phone: the app's process ends (its main thread, activity, services and
        /// exception handlers go), records are cleared and settings go back to their defaults.</summary>
        public static void Reset()
        {
            looper.Quit();
            looper = new MainLooper();
            lock (Sync)
            {
                crashes.Clear();
                dialogs.Clear();
                toasts.Clear();
                notifications.Clear();
                cancelledNotifications.Clear();
                ringtones.Clear();
                cookiesCleared = 0;
                messagingService = null;
                tokenDelivered = false;
            }
            attached = new HashSet<Page>();
            Android.Runtime.AndroidEnvironment.Clear();
            Activity = null;
            InForeground = true;
            NightMode = false;
            HasNotificationTone = true;
            PushToken = NewToken();
            NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
        }
    }
}
