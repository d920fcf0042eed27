/*
 * Backs a notifications list that switches between the session's cached open notifications and
 * dismissed ones fetched from the notification service, with IsShowingDismissedNotifications
 * recording which mode is showing. Selecting a notification shows an action sheet; the choices
 * depend on whether it is dismissed, whether the user may dismiss it, whether its type requires a
 * comment and whether the session has any maps. The chosen action either pushes a page onto
 * Navigation or dismisses the notification directly, and after a dismissal ReloadNotifications
 * re-runs whichever show command matches the current mode. A Refreshed message from SessionService
 * also replaces the list, but only in open mode. Navigation must be set before any action that
 * opens a page.
 */
namespace EvdaTo.Mobile.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using Xamarin.Forms;

    using Lanvetix.Models;
    using Lanvetix.Models.Extensions;

    using EvdaTo.Mobile.Extensions;
    using EvdaTo.Mobile.Models;
    using EvdaTo.Mobile.Services;
    using EvdaTo.Mobile.Views;

    public class NotificationsViewModel : BaseViewModel
    {
        private readonly IEntityModelService entityModelService;
        private readonly ISessionService sessionService;
        private readonly IToastService toastService;

        private bool isShowingDismissedNotifications;
        private ObservableCollection<Notification> notifications;

        public NotificationsViewModel()
        {
            entityModelService = DependencyService.Get<IEntityModelService>();
            sessionService = DependencyService.Get<ISessionService>();
            toastService = DependencyService.Get<IToastService>();

            // A refresh of the session's cached open notifications replaces the bound list while
            // open notifications are showing.
            MessagingCenter.Subscribe<SessionService>(
                this,
                MessagingCenterMessage.Notification.Refreshed,
                (sender) =>
                {
                    if (!IsShowingDismissedNotifications)
                    {
                        Notifications = this.sessionService.OpenNotifications;
                    }
                });
        }

        public INavigation Navigation { get; set; }

        public bool IsShowingDismissedNotifications
        {
            get => isShowingDismissedNotifications;

            set
            {
                isShowingDismissedNotifications = value;

                OnPropertyChanged("IsShowingDismissedNotifications");
            }
        }

        public ObservableCollection<Notification> Notifications
        {
            get => notifications;

            set
            {
                notifications = value;

                OnPropertyChanged("Notifications");
            }
        }

        /// <summary>
        /// A new Command is built on every read of this property; each one holds no state beyond
        /// the captured view model.
        /// </summary>
        public ICommand NotificationSelectedCommand
        {
            get => new Command<Notification>(async (notification) =>
            {
                var actions = new List<string>
                {
                    "View"
                };

                // "View" is always offered. A dismissed notification adds only "Append Comment".
                // An open one adds "Dismiss" only when the user may dismiss it and its type needs
                // no comment, so a type that requires a comment offers just "Dismiss with
                // Comment". For example, an open, user-dismissable notification whose type
                // requires a comment, with one map loaded, yields View, Dismiss with Comment and
                // View on Map.
                if (notification.IsDismissed)
                {
                    actions.Add("Append Comment");
                }
                else
                {
                    if (notification.IsUserDismissable)
                    {
                        if (!notification.Type.IsDismissalCommentRequired)
                        {
                            actions.Add("Dismiss");
                        }

                        actions.Add("Dismiss with Comment");
                    }

                    if (sessionService.Maps.Count > 0)
                    {
                        actions.Add("View on Map");
                    }
                }

                // The sheet returns the chosen button's text. "Cancel", or any other text not
                // matched below, falls through the switch and does nothing.
                string action = await Application.Current.MainPage.DisplayActionSheet("Select Action", "Cancel", null, actions.ToArray());

                switch (action)
                {
                    case "View":
                        var notificationDetailPage = new NotificationDetailPage();

                        ((NotificationDetailViewModel)notificationDetailPage.BindingContext).Notification = notification;

                        await Navigation.PushAsync(notificationDetailPage);
                        break;

                    case "Dismiss":
                        // Dismisses with a null second argument and no page, then reloads the list
                        // for the current mode.
                        await DependencyService.Get<INotificationService>().DismissNotificationAsync(notification.Id, null);

                        ReloadNotifications();
                        break;

                    case "Dismiss with Comment":
                        var dismissalPage = new NotificationDismissalPage();

                        ((NotificationDismissalViewModel)dismissalPage.BindingContext).Notification = notification;
                        ((NotificationDismissalViewModel)dismissalPage.BindingContext).Navigation = Navigation;

                        // PushAsync completes once the page is shown, so ReloadNotifications runs
                        // while the dismissal page is still open, not after the user submits it.
                        await Navigation.PushAsync(dismissalPage);

                        ReloadNotifications();
                        break;

                    case "Append Comment":
                        var appendCommentPage = new AppendCommentPage();

                        ((AppendCommentViewModel)appendCommentPage.BindingContext).Notification = notification;

                        await Navigation.PushAsync(appendCommentPage);
                        break;

                    case "View on Map":
                        // Only a notification caused by a RuleEntityCause can be shown on the map;
                        // for any other cause this choice does nothing.
                        if (notification.Cause is RuleEntityCause cause)
                        {
                            var entity = await entityModelService.GetEntityAsync(cause.EntityId);

                            // Takes the first GeoLocation field's value as text. A missing field
                            // or a null value gives null, and the return then ends the whole
                            // command with a toast instead of opening the map.
                            var locationString = entity.GetFieldsByDescriptors(Descriptor.GeoLocation).FirstOrDefault()?.Value?.ToString();
                            if (locationString == null)
                            {
                                toastService.ShowLongMessage("", "The selected item does not have a map location.", false);
                                return;
                            }

                            var floorMapPage = new FloorMapPage();

                            // The map page is pushed before its data is loaded, so it appears
                            // first and is filled in once LoadMapDataAsync finishes.
                            await Navigation.PushAsync(floorMapPage);
                            await ((FloorMapViewModel)floorMapPage.BindingContext).LoadMapDataAsync(entity);
                        }
                        break;
                }
            });
        }

        public ICommand ShowOpenNotificationsCommand
        {
            get => new Command(() =>
            {
                IsShowingDismissedNotifications = false;

                Title = "Open Notifications";

                Notifications = sessionService.OpenNotifications;
            });
        }

        public ICommand ShowDismissedNotificationsCommand
        {
            get => new Command(async () =>
            {
                // The list is cleared first so open items are not shown under the dismissed title
                // while the fetch runs. The flag is set before the await, so both the check after
                // the fetch and the Refreshed handler see dismissed mode.
                Notifications = new ObservableCollection<Notification>();
                IsShowingDismissedNotifications = true;

                Title = "Dismissed Notifications";

                var notificationService = DependencyService.Get<INotificationService>();

                var notifications = await notificationService.GetDismissedNotificationsAsync();

                // A fetch that ends after the user went back to the open list is dropped.
                if (IsShowingDismissedNotifications)
                {
                    Notifications = new ObservableCollection<Notification>(notifications);
                }
            });
        }

        /// <summary>
        /// Re-runs the show command for the current mode, so a dismissal refreshes the list the
        /// user is looking at.
        /// </summary>
        private void ReloadNotifications()
        {
            if (IsShowingDismissedNotifications)
            {
                ShowDismissedNotificationsCommand.Execute(null);
                return;
            }

            ShowOpenNotificationsCommand.Execute(null);
        }
    }
}
