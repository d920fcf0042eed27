/*
 * Reads, dismisses and comments on the signed-in user's notifications and keeps the session's open
 * list in step with the server. Loads and dismissals go to the server and then rebuild the list,
 * while hub events subscribed in the constructor add or remove single notifications. Every change
 * builds a new collection and assigns it to the session without editing the old one, so anything
 * watching that property sees the change. Dismissals and new comments are also announced through
 * MessagingCenter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;
using EvdaTo.Mobile.Models;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// The user's notifications. The session's OpenNotifications follows the server: it is
    /// replaced on each load, on a dismissal and on the hub's new and dismissed messages.
    /// </summary>
    public class NotificationService : INotificationService
    {
        // The dismissed list covers the past day.
        private const int DismissedNotificationsMinutes = 24 * 60;

        // Services
        private readonly IDataService dataService;
        private readonly ISessionService sessionService;

        public NotificationService()
        {
            dataService = DependencyService.Get<IDataService>();
            sessionService = DependencyService.Get<ISessionService>();

            var signalRService = DependencyService.Get<ISignalRService>();
            // The handlers stay subscribed for this instance's lifetime. Hub messages for
            // notifications already in the list, or already dismissed, are ignored by the methods
            // they call.
            signalRService.NewNotificationReceived += (sender, notification) => AddOpenNotification(notification);
            signalRService.DismissedNotificationReceived += (sender, notification) => RemoveOpenNotification(notification.Id);
        }

        private string CustomerId => sessionService.CurrentUser.UserCustomer.CustomerId;

        public Task<List<Notification>> GetDismissedNotificationsAsync()
        {
            return GetNotificationsAsync(true, DismissedNotificationsMinutes);
        }

        public async Task<List<Notification>> GetOpenNotificationsAsync(bool forceRefresh = true)
        {
            // forceRefresh defaults to true, so a fresh request is made unless the caller allows
            // the cache.
            var notifications = await GetNotificationsAsync(false, 0, forceRefresh);
            sessionService.OpenNotifications = new ObservableCollection<Notification>(notifications);

            // A copy is returned, so changing it does not touch the session's collection.
            return sessionService.OpenNotifications.ToList();
        }

        public Task<List<Notification>> GetNotificationsAsync(bool onlyDismissed, int pastNumberOfMinutes, bool forceRefresh = true)
        {
            // The bools appear in the query as True or False, for example
            // onlyDismissed=True&pastNumberOfMinutes=1440 for the dismissed list.
            return dataService.GetAsync<List<Notification>>(
                $"customers/{CustomerId}/notifications?onlyDismissed={onlyDismissed}&pastNumberOfMinutes={pastNumberOfMinutes}",
                forceRefresh: forceRefresh);
        }

        public async Task DismissNotificationAsync(string notificationId, string dismissalComment)
        {
            var dismissal = new NotificationDismissal
            {
                NotificationId = notificationId,
                DismissedByUserId = sessionService.CurrentUser.Id,
                Comment = dismissalComment
            };
            await dataService.PostAsync<Notification>($"customers/{CustomerId}/notifications/{notificationId}/dismiss", dismissal);

            // The notification leaves the open list only after the server accepts the dismissal. A
            // failed post throws first, and no Dismissed message is sent.
            RemoveOpenNotification(notificationId);
            MessagingCenter.Send(this, MessagingCenterMessage.Notification.Dismissed);
        }

        public async Task AppendCommentAsync(string notificationId, string comment, CommentType commentType)
        {
            var notificationComment = new NotificationComment
            {
                UserId = sessionService.CurrentUser.Id,
                Comment = comment,
                Type = commentType
            };
            var notification = await dataService.PostAsync<Notification>($"customers/{CustomerId}/notifications/{notificationId}/comments", notificationComment);

            // An open notification is swapped for the updated one, comments included.
            if (sessionService.OpenNotifications.Any(n => n.Id == notificationId))
            {
                sessionService.OpenNotifications = new ObservableCollection<Notification>(
                    sessionService.OpenNotifications.Select(n => n.Id == notificationId ? notification : n));
            }

            // The message carries the updated notification whether or not it was in the open list.
            MessagingCenter.Send(this, MessagingCenterMessage.Notification.CommentAppended, notification);
        }

        private void AddOpenNotification(Notification notification)
        {
            // Dismissed notifications and Ids already in the list are skipped, so the same hub
            // message arriving twice adds only one entry.
            if (notification.IsDismissed || sessionService.OpenNotifications.Any(n => n.Id == notification.Id))
            {
                return;
            }

            sessionService.OpenNotifications = new ObservableCollection<Notification>(sessionService.OpenNotifications.Append(notification));
        }

        private void RemoveOpenNotification(string notificationId)
        {
            // An Id not in the list leaves the session's collection instance unchanged.
            if (sessionService.OpenNotifications.Any(n => n.Id == notificationId))
            {
                sessionService.OpenNotifications = new ObservableCollection<Notification>(sessionService.OpenNotifications.Where(n => n.Id != notificationId));
            }
        }
    }
}
