/*
 * Backs the append comment page. The caller sets Notification before showing the page, and Update
 * becomes allowed once the bound Comment has non-blank text. The command sends the comment through
 * the notification service and then pops the page. Setting Notification also refreshes whether the
 * picker of dismissal comment templates is shown.
 */
namespace EvdaTo.Mobile.ViewModels
{
    using System.Windows.Input;

    using Xamarin.Forms;

    using Lanvetix.Models;

    using EvdaTo.Mobile.Services;

    /// <summary>
    /// View model for appending a comment to a dismissed notification; Update is allowed only once
    /// the comment has text.
    /// </summary>
    public class AppendCommentViewModel : BaseViewModel
    {
        private Notification notification;
        private string comment;

        public AppendCommentViewModel()
        {
            Title = "Append Comment";

            AppendCommentCommand = new Command(async () =>
            {
                // Notification.Id is read when the command runs, so Notification must be set by
                // then. The text is appended as a Notification-type comment. The page is popped
                // only after the append completes, so an exception leaves the page open.
                await DependencyService.Get<INotificationService>().AppendCommentAsync(Notification.Id, Comment, CommentType.Notification);

                await Navigation.PopAsync();
            });
        }

        public INavigation Navigation { get; set; }

        public ICommand AppendCommentCommand { get; }

        public Notification Notification
        {
            get => notification;

            set
            {
                notification = value;

                OnPropertyChanged();
                // ShowCommentsPicker is computed from Notification, so it is raised here to make
                // the view read it again.
                OnPropertyChanged(nameof(ShowCommentsPicker));
            }
        }

        /// <summary>
        /// A null anywhere in the chain makes the comparison null, which counts as false: with no
        /// templates, there is no picker.
        /// </summary>
        public bool ShowCommentsPicker => Notification?.Type?.DismissalCommentTemplates?.Count > 0;

        public string Comment
        {
            get => comment;
            // IsUpdateAllowed is raised only when Comment really changes, because SetProperty
            // ignores equal values.
            set => SetProperty(ref comment, value, onChanged: () => OnPropertyChanged(nameof(IsUpdateAllowed)));
        }

        public bool IsUpdateAllowed => !string.IsNullOrWhiteSpace(Comment);
    }
}
