using Lanvetix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Reads open, dismissed or time-bounded notifications, dismisses one with a comment, or
    /// appends a typed comment to it. Reads that take forceRefresh default it to true.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Unlike the other two reads, this one takes no forceRefresh argument.
        /// </summary>
        Task<List<Notification>> GetDismissedNotificationsAsync();
        Task<List<Notification>> GetOpenNotificationsAsync(bool forceRefresh = true);
        /// <summary>
        /// The onlyDismissed flag picks the kind of notification, and pastNumberOfMinutes limits
        /// how far back the read goes.
        /// </summary>
        Task<List<Notification>> GetNotificationsAsync(bool onlyDismissed, int pastNumberOfMinutes, bool forceRefresh = true);
        Task DismissNotificationAsync(string notificationId, string dismissalComment);
        Task AppendCommentAsync(string notificationId, string comment, CommentType commentType);
    }
}
