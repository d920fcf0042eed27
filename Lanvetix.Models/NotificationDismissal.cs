namespace Lanvetix.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a notification dismissal.
    /// </summary>
    public class NotificationDismissal
    {
        /// <summary>
        /// Gets or sets the notification identifier.
        /// </summary>
        [Required]
        public string NotificationId { get; set; }

        /// <summary>
        /// Gets or sets the dismissed by user identifier.
        /// </summary>
        [Required]
        public string DismissedByUserId { get; set; }

        /// <summary>
        /// Gets or sets the dismissed UTC date/time.
        /// </summary>
        public DateTime Dismissed { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the users full name.
        /// </summary>
        public string DismissedByUserFullName { get; set; }
    }
}
