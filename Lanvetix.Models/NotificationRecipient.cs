using Lanvetix.Models.Rules;
using System;

namespace Lanvetix.Models
{
    /// <summary>
    /// Represents a notification recipient (user id or group id).
    /// </summary>
    public class NotificationRecipient
    {
        /// <summary>
        /// Gets or sets the id of the user or group.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the delay to wait until notifying the recipient.
        /// </summary>
        public TimeSpan? Delay { get; set; }

        /// <summary>
        /// Gets or sets the recipient type.
        /// </summary>
        public NotificationRecipientType RecipientType { get; set; }

        /// <summary>
        /// Gets or sets the interval for repeat notification messages since the last notification.
        /// </summary>
        public TimeSpan? RepeatInterval { get; set; }
    }
}
