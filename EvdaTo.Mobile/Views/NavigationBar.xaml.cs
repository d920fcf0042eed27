/*
 * Shows a page title plus a badge counting the session's open notifications, and mirrors that
 * count to the push notification badge. The count is re-read from the session service whenever
 * that service reports an OpenNotifications change, SignalR reports a new or dismissed
 * notification, or MessagingCenter sends a dismissed or refreshed message. Service subscriptions
 * start in the constructor, are dropped while the owning page is hidden and are restored when it
 * appears; the MessagingCenter subscriptions stay in place throughout. Tapping the image opens the
 * notifications page.
 */
using System;
using Lanvetix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Services;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar : ContentView
    {
        private readonly ISessionService sessionService;
        private readonly ISignalRService signalRService;

        /// <summary>
        /// Defaults to an empty string; OnTitleChanged pushes each new value into TitleLabel.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            propertyName: "Title",
            returnType: typeof(string),
            declaringType: typeof(NavigationBar),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnTitleChanged);

        public NavigationBar()
        {
            InitializeComponent();
            this.sessionService = DependencyService.Get<ISessionService>();
            this.sessionService.PropertyChanged += SessionServiceOnPropertyChanged;

            // Needs only sessionService, so it can run before signalRService is resolved, but not
            // before the session service assignment above.
            RefreshOpenNotifications();
            this.signalRService = DependencyService.Get<ISignalRService>();
            signalRService.NewNotificationReceived += SignalRServiceOnNewNotificationReceived;
            signalRService.DismissedNotificationReceived += SignalRServiceOnDismissedNotificationReceived;

            MessagingCenter.Subscribe<NotificationService>(this, MessagingCenterMessage.Notification.Dismissed, (notificationService) => { RefreshOpenNotifications(); });
            MessagingCenter.Subscribe<SessionService>(this, MessagingCenterMessage.Notification.Refreshed, sessionService => RefreshOpenNotifications());

        }
        
        protected override void OnParentSet()
        {
            base.OnParentSet();

            // The bar's page holds it as its title view. While the page is hidden or thrown away the
            // bar stops listening to the long-lived services, so they do not keep it alive; it
            // listens again, and catches up, when the page shows.
            if (Parent is Page page)
            {
                page.Appearing += Page_OnAppearing;
                page.Disappearing += Page_OnDisappearing;
            }
        }

        private void Page_OnAppearing(object sender, EventArgs e)
        {
            // Detaching first keeps the following additions from doubling the constructor's or an
            // earlier appearance's handlers, since removing an unattached handler does nothing.
            Page_OnDisappearing(sender, e);
            this.sessionService.PropertyChanged += SessionServiceOnPropertyChanged;
            signalRService.NewNotificationReceived += SignalRServiceOnNewNotificationReceived;
            signalRService.DismissedNotificationReceived += SignalRServiceOnDismissedNotificationReceived;
            // Catches up on changes missed while the handlers were detached.
            RefreshOpenNotifications();
        }

        private void Page_OnDisappearing(object sender, EventArgs e)
        {
            this.sessionService.PropertyChanged -= SessionServiceOnPropertyChanged;
            signalRService.NewNotificationReceived -= SignalRServiceOnNewNotificationReceived;
            signalRService.DismissedNotificationReceived -= SignalRServiceOnDismissedNotificationReceived;
        }

        /// <summary>
        /// The notification payload is ignored; the count is always re-read from the session
        /// service.
        /// </summary>
        private void SignalRServiceOnNewNotificationReceived(object sender, Notification e)
        {
            RefreshOpenNotifications();
        }

        private void SignalRServiceOnDismissedNotificationReceived(object sender, Notification e)
        {
            RefreshOpenNotifications();
        }

        private void SessionServiceOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other session property changes leave the badge untouched.
            if (e.PropertyName == nameof(this.sessionService.OpenNotifications))
            {
                RefreshOpenNotifications();
            }
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        
        private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((NavigationBar)bindable).TitleLabel.Text = newValue as string;
        }

        private void NotificationImage_OnTapped(object sender, EventArgs e)
        {
            // The push is not awaited, and it uses this view's Navigation.
            Navigation.PushAsync(new NotificationsPage());
        }

        /// <summary>
        /// For example, three open notifications set the label to "3", show the label and image,
        /// and set the badge to 3. Zero hides both and sets the badge to 0.
        /// </summary>
        private void RefreshOpenNotifications()
        {
            var notificationCount = this.sessionService.OpenNotifications.Count;

            var hasNotifications = notificationCount > 0;

            OpenNotificationsCountLabel.Text = notificationCount.ToString();
            OpenNotificationsCountLabel.IsVisible = hasNotifications;
            OpenNotificationsImage.IsVisible = hasNotifications;

            // The service is resolved again on every refresh rather than stored in a field.
            var pushNotificationService = DependencyService.Get<IPushNotificationService>();

            pushNotificationService.BadgeIndicator = notificationCount;

        }

    }
}
