using System.Collections;
using System.Reflection;
using Android;
using EvdaTo.Mobile.Android;
using EvdaTo.Mobile.Android.Services;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.Views;
using EvdaTo.Server;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

// The app tests share Xamarin.Forms' static state and the stand-in phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvdaTo.Mobile.Tests
{
    /// <summary>
    /// One test's world: the server stand-in on loopback with a copy of its seed, a fresh phone
    /// (Android.Phone) and app data folder, and the app started through MainActivity. Use:
    /// <c>using var app = new AppHarness(); app.Launch(); app.SignIn("jjones", "Nurse#2026", "NORTH");</c>
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        readonly string root = Directory.CreateTempSubdirectory("evdato-test-").FullName;
        MainActivity activity;

        public AppHarness()
        {
            var seed = Path.Combine(root, "seed.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "seed.json"), seed);
            Server = ServerStandIn.Start("--urls", "http://127.0.0.1:0", "--data", seed);
            ServerUrl = Server.Urls.First().TrimEnd('/');
            Environment.SetEnvironmentVariable("EVDATO_APP_DATA", Path.Combine(root, "app"));
            NewProcess();
        }

        public WebApplication Server { get; }
        /// <summary>http://127.0.0.1:port</summary>
        public string ServerUrl { get; }
        public ISessionService Session => DependencyService.Get<ISessionService>();
        /// <summary>The page the user sees.</summary>
        public Page Page => Phone.Run(() => Phone.VisiblePage);

        /// <summary>Starts MainActivity as the launcher does; once the login page shows, the app is pointed
        /// at the server stand-in. MainActivity's AppDomain and TaskScheduler crash handlers would end the
        /// test run from the finalizer thread, so they stay attached only when asked.</summary>
        public MainActivity Launch(bool keepCrashHandlers = false)
        {
            activity = Phone.Launch<MainActivity>();
            if (!keepCrashHandlers)
                DetachCrashHandlers();
            if (Page is LoginPage)
                PointAtServer();
            return activity;
        }

        /// <summary>The app's process ends and the user starts it again; its data and the server stay.</summary>
        public MainActivity Restart(bool keepCrashHandlers = false)
        {
            DetachCrashHandlers();
            NewProcess();
            return Launch(keepCrashHandlers);
        }

        public void PointAtServer()
        {
            Session.BaseApiUrl = ServerUrl + "/api/v2/";
            Session.BaseSignalRUrl = ServerUrl + "/hub";
        }

        /// <summary>Signs in on the login page and waits for the main page.</summary>
        public void SignIn(string username, string password, string companyCode = null)
        {
            WaitFor<LoginPage>();
            Enter("Username", username);
            Enter("Password", password);
            Enter("Company Code", companyCode);
            Tap("Sign In");
            WaitFor<MainPage>(() => Phone.Screen is MainPage);
        }

        #region Screen

        public void Run(Action action) => Phone.Run(action);

        public T Run<T>(Func<T> func) => Phone.Run(func);

        /// <summary>Waits until the condition holds, checked on the main thread; fails at once if the app crashed.</summary>
        public void WaitUntil(Func<bool> condition, string what = "the condition", TimeSpan? timeout = null)
        {
            var end = DateTime.UtcNow + (timeout ?? Timeout);
            while (!Phone.Run(condition))
            {
                if (Phone.Crashes.Count > 0)
                    throw new InvalidOperationException("The app crashed.", Phone.Crashes[0]);
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"Timed out waiting for {what}. Screen:\n{Phone.Run(Phone.Describe)}");
                Thread.Sleep(20);
            }
        }

        /// <summary>Waits until the visible page is a T (or until the condition holds) and returns the visible page.</summary>
        public T WaitFor<T>(Func<bool> condition = null) where T : Page
        {
            WaitUntil(condition ?? (() => Phone.VisiblePage is T), typeof(T).Name);
            return Phone.Run(() => Phone.VisiblePage as T ?? Phone.Screen as T);
        }

        /// <summary>Every element on the page (default: the visible page), list rows included.</summary>
        public IReadOnlyList<T> FindAll<T>(string key = null, Element within = null) where T : Element =>
            Phone.Run(() => All(within ?? Phone.VisiblePage).OfType<T>().Where(e => key == null || Keys(e).Contains(key)).ToList());

        /// <summary>The first T whose text, placeholder, title, AutomationId or x:Name is key; null if none.</summary>
        public T Find<T>(string key = null, Element within = null) where T : Element => FindAll<T>(key, within).FirstOrDefault();

        /// <summary>Types into the entry (or editor, search bar) found by placeholder or name.</summary>
        public void Enter(string key, string text)
        {
            var input = Find<InputView>(key) ?? throw NotOnScreen(key);
            Phone.Run(() => input.Text = text);
        }

        /// <summary>Taps what shows the text (or has that AutomationId/x:Name): a button, a toolbar item,
        /// the nearest tap gesture, or the list row it is in.</summary>
        public void Tap(string key)
        {
            var element = FindAll<Element>(key).FirstOrDefault(e => e is not Xamarin.Forms.Page)
                ?? Phone.Run(() => Phone.VisiblePage?.ToolbarItems.FirstOrDefault(t => t.Text == key))
                ?? throw NotOnScreen(key);
            Tap(element);
        }

        public void Tap(Element element) => Phone.Run(() =>
        {
            if (element is IButtonController button)
            {
                button.SendClicked();
                return;
            }
            if (element is IMenuItemController item)
            {
                item.Activate();
                return;
            }
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
                {
                    tap.SendTapped(view);
                    return;
                }
                if (e is Cell cell && cell.Parent is ListView list)
                {
                    var (group, index) = list.TemplatedItems.GetGroupAndIndexOfItem(cell.BindingContext);
                    if (list.IsGroupingEnabled)
                        list.NotifyRowTapped(group, index, cell);
                    else
                        list.NotifyRowTapped(index, cell);
                    return;
                }
            }
            throw new InvalidOperationException($"Nothing to tap at {element}.");
        });

        /// <summary>Opens the main page's menu (the flyout), as the menu button does.</summary>
        public void OpenMenu() => Phone.Run(() => ((FlyoutPage)Phone.Screen).IsPresented = true);

        /// <summary>Waits for an alert, action sheet or prompt and taps the button.</summary>
        public Dialog Answer(string button)
        {
            var dialog = Phone.WaitForDialog(Timeout);
            dialog.Tap(button);
            return dialog;
        }

        static IEnumerable<Element> All(Element root) =>
            Phone.Elements(root).SelectMany(e => e is ListView list
                ? new[] { e }.Concat(Rows(list).SelectMany(All))
                : new[] { e }).Distinct();

        /// <summary>A list's rows (cells made from its template), each group's header first.</summary>
        static IEnumerable<Cell> Rows(ListView list) => !list.IsGroupingEnabled
            ? list.TemplatedItems
            : Enumerable.Range(0, list.TemplatedItems.Count).Select(i => ((IList)list.TemplatedItems)[i])
                .SelectMany(row => row is TemplatedItemsList<ItemsView<Cell>, Cell> group ? new[] { group.HeaderContent }.Concat(group) : new[] { (Cell)row });

        static IEnumerable<string> Keys(Element e)
        {
            yield return e.AutomationId;
            yield return e.StyleId;
            switch (e)
            {
                case Button b: yield return b.Text; break;
                case Label l: yield return l.Text ?? l.FormattedText?.ToString(); break;
                case InputView i:
                    yield return (i as Entry)?.Placeholder ?? (i as Editor)?.Placeholder ?? (i as SearchBar)?.Placeholder;
                    break;
                case Picker p: yield return p.Title; break;
                case TextCell c: yield return c.Text; break;
                case Page p: yield return p.Title; break;
            }
        }

        static Exception NotOnScreen(string key) =>
            new InvalidOperationException($"'{key}' is not on the screen:\n{Phone.Run(Phone.Describe)}");

        #endregion

        /// <summary>A fresh app process: the phone resets, and Xamarin.Forms' statics (the current
        /// application, DependencyService's registrations, MessagingCenter's subscribers) start empty.</summary>
        void NewProcess()
        {
            Phone.Reset();
            Xamarin.Forms.Application.Current = null;
            foreach (var field in typeof(DependencyService).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (field.GetValue(null) is IDictionary dictionary)
                    dictionary.Clear();
                else if (field.GetValue(null) is IList list)
                    list.Clear();
                else if (field.FieldType == typeof(bool))
                    field.SetValue(null, false);
            }
            var messagingCenter = MessagingCenter.Instance;
            foreach (var field in messagingCenter.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                (field.GetValue(messagingCenter) as IDictionary)?.Clear();
            App.AppTheme = default;
            // The push service's shown ids live as long as the process.
            ((IDictionary)typeof(PushNotificationService).GetField("notificationIds", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        }

        void DetachCrashHandlers()
        {
            if (activity == null)
                return;
            AppDomain.CurrentDomain.UnhandledException -= Handler<UnhandledExceptionEventHandler>("CurrentDomainOnUnhandledException");
            TaskScheduler.UnobservedTaskException -= Handler<EventHandler<UnobservedTaskExceptionEventArgs>>("TaskSchedulerOnUnobservedTaskException");
        }

        T Handler<T>(string method) where T : Delegate =>
            (T)Delegate.CreateDelegate(typeof(T), activity, typeof(MainActivity).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic));

        public void Dispose()
        {
            DetachCrashHandlers();
            Phone.Reset();
            Server.StopAsync().GetAwaiter().GetResult();
            ((IAsyncDisposable)Server).DisposeAsync().AsTask().GetAwaiter().GetResult();
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
