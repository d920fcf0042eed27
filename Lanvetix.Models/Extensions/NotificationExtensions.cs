/*
 * Helpers for presenting notifications. They resolve who dismissed a notification from supplied
 * user and entity lists, collect the ids that dismissed a batch, and join comments into one line.
 * Only the first entry of each Dismissals list is consulted.
 */
namespace Lanvetix.Models.Extensions;

public static class NotificationExtensions
{
    /// <summary>
    /// Returns null for a notification that is not dismissed. If there is a dismissal, its id is
    /// matched against users first and then against entities. If there is none, an expired Timeout
    /// yields a Timeout placeholder. Every other dismissed case, including an unmatched id, falls
    /// through to a System placeholder.
    /// </summary>
    public static IdName DismissedBy(this Notification notification, List<IdName> users, List<IdName> entities)
    {
        if (!notification.IsDismissed) return null;
        if (notification.Dismissals.Count > 0)
        {
            var user = users.FirstOrDefault(u => u.Id == notification.Dismissals[0].DismissedByUserId);
            if (user != null) return user;

            var item = entities.FirstOrDefault(e => e.Id == notification.Dismissals[0].DismissedByUserId);
            if (item != null) return item;
        }
        else if (notification.Timeout < DateTime.UtcNow)
        {
            return new IdName
            {
                Id = "Timeout",
                Name = "Timeout"
            };
        }

        return new IdName
        {
            Id = "System",
            Name = "System"
        };
    }

    public static HashSet<string> ItemIdsThatDismissedNotifications(this List<Notification> notifications)
    {
        var itemIds = new HashSet<string>();
        foreach (var notification in notifications)
        {
            // Null or empty ids are skipped, and the HashSet drops repeats across notifications.
            if (notification.Dismissals.Count > 0 && !string.IsNullOrEmpty(notification.Dismissals[0].DismissedByUserId))
            {
                itemIds.Add(notification.Dismissals[0].DismissedByUserId);
            }
        }

        return itemIds;
    }
    
    public static string Flattened(this List<NotificationComment> comments)
    {
        var flattened = string.Empty;
        foreach (var comment in comments)
        {
            var next = comment.UserFullName + " - " + comment.Comment;
            // Entries are joined by a comma and space with no trailing separator; two comments
            // give "A - hi, B - ok".
            flattened = flattened.Length == 0 ? next : $"{flattened}, {next}";
        }
        return flattened;
    }
}
