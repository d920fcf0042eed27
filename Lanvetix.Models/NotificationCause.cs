namespace Lanvetix.Models
{
    using System;
    using System.Collections.Generic;
    using Lanvetix.Models.History;

    /// <summary>
    /// Represents an activity that generated a notification.
    /// </summary>
    public class NotificationCause
    {
        /// <summary>
        /// Gets or sets the occurred.
        /// </summary>
        public DateTime Occurred { get; set; }

        /// <summary>
        /// Gets or sets the changes.
        /// </summary>
        public List<FieldChange> Changes { get; set; }
    }
}
