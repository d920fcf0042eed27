/*
 * Backs one notification's detail page. The actions command builds its choices from the
 * notification's state and shows them in an action sheet. The chosen action either dismisses at
 * once or opens the dismissal or append comment page with this notification handed over. A
 * CommentAppended subscription swaps in the updated copy when the ids match. Each set of
 * Notification raises every derived text: corrective action, dismissal date, dismissing user and
 * comments.
 */
namespace EvdaTo.Mobile.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using Xamarin.Forms;

    using Lanvetix.Models;

    using EvdaTo.Mobile.Models;
    using EvdaTo.Mobile.Services;
    using EvdaTo.Mobile.Views;

    /// <summary>
    /// View model for one notification's detail page; its "..." actions dismiss an open
    /// notification or append a comment to a dismissed one.
    /// </summary>
    public class NotificationDetailViewModel : BaseViewModel
    {
        private Notification notification;

        public NotificationDetailViewModel()
        {
            Title = "Notification";

            DisplayActionsCommand = new Command(async () =>
            {
                var actions = new List<string>();

                // A dismissed notification offers only Append Comment. An open one that the user
                // cannot dismiss gets no actions, so the sheet shows only Cancel.
                if (Notification.IsDismissed)
                {
                    actions.Add("Append Comment");
                }
                else if (Notification.IsUserDismissable)
                {
                    // As in the list, a required comment leaves only the commented dismissal.
                    if (!Notification.Type.IsDismissalCommentRequired)
                    {
                        actions.Add("Dismiss");
                    }

                    actions.Add("Dismiss with Comment");
                }

                // Choosing Cancel matches no case below, so the sheet just closes.
                string action = await Application.Current.MainPage.DisplayActionSheet("Select Action", "Cancel", null, actions.ToArray());

                switch (action)
                {
                    case "Dismiss":
                        // Dismisses with a null comment, then pops the detail page.
                        await DependencyService.Get<INotificationService>().DismissNotificationAsync(Notification.Id, null);
                        await Navigation.PopAsync();
                        break;

                    case "Dismiss with Comment":
                        // The dismissal view model is given both the notification and Navigation
                        // before the page is pushed.
                        var dismissalPage = new NotificationDismissalPage();

                        ((NotificationDismissalViewModel)dismissalPage.BindingContext).Notification = Notification;
                        ((NotificationDismissalViewModel)dismissalPage.BindingContext).Navigation = Navigation;

                        await Navigation.PushAsync(dismissalPage);
                        break;

                    case "Append Comment":
                        // Notification is set before the push, so the page opens with
                        // ShowCommentsPicker already worked out.
                        var appendCommentPage = new AppendCommentPage();

                        ((AppendCommentViewModel)appendCommentPage.BindingContext).Notification = Notification;

                        await Navigation.PushAsync(appendCommentPage);
                        break;
                }
            });

            // The page stays under the append comment page, so the updated notification brings the
            // new comment into its list.
            MessagingCenter.Subscribe<NotificationService, Notification>(this, MessagingCenterMessage.Notification.CommentAppended,
                (sender, updated) =>
                {
                    // Comments on other notifications are ignored. Notification?.Id covers a
                    // message that arrives before any notification is set.
                    if (updated.Id == Notification?.Id) Notification = updated;
                });
        }

        public INavigation Navigation { get; set; }

        public ICommand DisplayActionsCommand { get; }

        public Notification Notification
        {
            get => notification;

            set
            {
                notification = value;

                OnPropertyChanged();
                // Each of these texts is computed from Notification, so each is raised here.
                OnPropertyChanged(nameof(CorrectiveAction));
                OnPropertyChanged(nameof(DismissedDate));
                OnPropertyChanged(nameof(DismissedBy));
                OnPropertyChanged(nameof(NotificationComments));
            }
        }

        /// <summary>
        /// The first dismissal's comment: what was done about the notification.
        /// </summary>
        public string CorrectiveAction => string.IsNullOrEmpty(FirstDismissal?.Comment) ? null : $"Corrective Action: {FirstDismissal.Comment}";

        /// <summary>
        /// Shown only for a dismissed notification that has a date. The date is converted to local
        /// time and formatted in the general short date/time pattern "g".
        /// </summary>
        public string DismissedDate => Notification?.IsDismissed == true && Notification.DismissedDateTime.HasValue
            ? $"Dismissed: {Notification.DismissedDateTime.Value.ToLocalTime():g}"
            : null;

        /// <summary>
        /// Null when the notification is not dismissed or has no dismissal record.
        /// </summary>
        public string DismissedBy => FirstDismissal == null ? null : $"Dismissed By: {FirstDismissal.DismissedByUserFullName}";

        /// <summary>
        /// A new collection is built on every read; null Comments give an empty list.
        /// </summary>
        public ObservableCollection<NotificationComment> NotificationComments =>
            new ObservableCollection<NotificationComment>(Notification?.Comments ?? new List<NotificationComment>());

        /// <summary>
        /// Only a dismissed notification yields a dismissal, and a null Dismissals list gives null.
        /// </summary>
        private NotificationDismissal FirstDismissal => Notification?.IsDismissed == true ? Notification.Dismissals?.FirstOrDefault() : null;
    }
}
