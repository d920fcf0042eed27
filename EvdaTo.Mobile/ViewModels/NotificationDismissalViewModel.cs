namespace EvdaTo.Mobile.ViewModels
{
    using System.Collections.Generic;
    using System.Windows.Input;

    using Xamarin.Forms;

    using Lanvetix.Models;

    using EvdaTo.Mobile.Services;
    using EvdaTo.Mobile.Views;

    /// <summary>
    /// View model for dismissing a notification with a comment, picked from the type's templates
    /// or typed; a type that requires a comment refuses an empty one.
    /// </summary>
    public class NotificationDismissalViewModel : BaseViewModel
    {
        private Notification notification;
        private string dismissalComment;
        private string validationMessage;

        public NotificationDismissalViewModel()
        {
            Title = "Dismiss Notification";

            DismissCommand = new Command(async () =>
            {
                if (Notification.Type.IsDismissalCommentRequired && string.IsNullOrWhiteSpace(DismissalComment))
                {
                    ValidationMessage = "A comment is required to dismiss this notification.";
                    return;
                }

                ValidationMessage = null;

                await DependencyService.Get<INotificationService>().DismissNotificationAsync(Notification.Id, DismissalComment);

                // Started from the notification's detail page: that page goes too, as its own
                // Dismiss does, so nothing offers to dismiss the notification again.
                var pages = Navigation.NavigationStack;
                bool fromDetailPage = pages.Count > 1 && pages[pages.Count - 2] is NotificationDetailPage;

                await Navigation.PopAsync();

                if (fromDetailPage)
                    await Navigation.PopAsync();
            });
        }

        public INavigation Navigation { get; set; }

        public ICommand DismissCommand { get; }

        public Notification Notification
        {
            get => notification;

            set
            {
                notification = value;

                OnPropertyChanged();
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(Comments));
                OnPropertyChanged(nameof(ShowCommentsPicker));
            }
        }

        public string Message => Notification?.Message;

        /// <summary>
        /// The notification type's dismissal comment templates.
        /// </summary>
        public List<string> Comments => Notification?.Type?.DismissalCommentTemplates ?? new List<string>();

        public bool ShowCommentsPicker => Comments.Count > 0;

        public string DismissalComment
        {
            get => dismissalComment;
            set => SetProperty(ref dismissalComment, value);
        }

        public string ValidationMessage
        {
            get => validationMessage;
            set => SetProperty(ref validationMessage, value);
        }
    }
}
