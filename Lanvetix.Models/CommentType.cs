/*
 * Kinds of comment: general, or tied to a notification or its dismissal.
 */
namespace Lanvetix.Models
{
    public enum CommentType
    {
        General,
        NotificationDismissal,
        Notification
    }
}
