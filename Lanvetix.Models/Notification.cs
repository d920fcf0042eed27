namespace Lanvetix.Models
{
    using Lanvetix.Models.History;
    using Lanvetix.Models.Rules;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    /// <summary>
    /// Represents a notification.
    /// </summary>
    public class Notification
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        [Required]
        public string CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        [Required]
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the notification type id.
        /// </summary>
        [Required]
        public NotificationType Type { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        [Required]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        public List<NotificationComment> Comments { get; set; }

        /// <summary>
        /// Gets or sets the dismissals.
        /// </summary>
        public List<NotificationDismissal> Dismissals { get; set; }

        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        public NotificationCause Cause { get; set; }

        /// <summary>
        /// Gets or sets the timeout, where after which this notification should be automatically dismissed.
        /// </summary>
        public DateTime? Timeout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this notification has been dismissed.
        /// </summary>
        public bool IsDismissed { get; set; }

        /// <summary>
        /// Gets or sets the user ids who should receive pushed notification messages.
        /// </summary>
        public List<NotificationRecipient> UserIds { get; set; }

        /// <summary>
        /// Gets or sets the user ids who should receive pushed notification messages and should be allowed to dismiss this notification.
        /// </summary>
        public List<NotificationRecipient> DismissibleUserIds { get; set; }

        /// <summary>
        /// Gets or sets the group ids who should receive pushed notification messages.
        /// </summary>
        public List<NotificationRecipient> GroupIds { get; set; }

        /// <summary>
        /// Gets or sets the group ids who should receive pushed notification messages and should be allowed to dismiss this notification.
        /// </summary>
        public List<NotificationRecipient> DismissibleGroupIds { get; set; }

        /// <summary>
        /// Gets or sets the changes a user can make to dismiss this notification.
        /// </summary>
        public List<RuleFilter> DismissibleChanges { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all dismissible changes must be applied to dismiss the notification based on dismissible changes.
        /// </summary>
        public bool RequireAllDismissibleChangesToDismiss { get; set; }

        /// <summary>
        /// Gets or sets the link to view the data that generated this notification.
        /// </summary>
        public string ViewLink { get; set; }

        /// <summary>
        /// Gets or sets the user ids and/or group ids and respective delays of users who can see this notification.
        /// </summary>
        public List<NotificationRecipient> AllSignedInUsersDelays { get; set; }

        /// <summary>
        /// Gets or sets the measurement type used for the notification.
        /// </summary>
        public List<ProtocolValue> ValueRecipients { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether escalations are overridden.
        /// </summary>
        public bool AreEscalationsOverridden { get; set; }

        /// <summary>
        /// Gets the earliest date in the <see cref="Dismissals"/>, or otherwise the <see cref="Timeout"/> if it is still in the future.
        /// </summary>
        public DateTime? DismissedDateTime
        {
            // Dismissals take priority over Timeout: any recorded dismissal wins even if a timeout
            // is set.
            get
            {
                // Null-conditional comparison is false when Dismissals is null, so a null list
                // falls through to the timeout check instead of throwing.
                if (this.Dismissals?.Count > 0)
                {
                    // The earliest dismissal is reported, so with dismissals at 10:05 and 09:40
                    // the result is 09:40.
                    return this.Dismissals.Min(x => x.Dismissed);
                }
                else if (this.Timeout > DateTime.UtcNow)
                {
                    // DateTime.UtcNow is used, so Timeout is expected to hold a UTC value; a local
                    // time would shift the comparison by the offset.
                    return this.Timeout.Value;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is user dismissable.
        /// </summary>
        public bool IsUserDismissable => this.DismissibleUserIds?.Count > 0 || this.DismissibleGroupIds?.Count > 0;
    }
}
