namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a notification type.
    /// </summary>
    public class NotificationType : BaseModel
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the dismissal comment templates.
        /// </summary>
        [DistinctList]
        public List<string> DismissalCommentTemplates { get; set; }

        /// <summary>
        /// Gets or sets the escalation override button text.
        /// </summary>
        [StringLength(100)]
        public string EscalationOverrideText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this notification type has been deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a comment is required when dismissing the notification.
        /// </summary>
        public bool IsDismissalCommentRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this notification type is part of a data source.
        /// </summary>
        public bool IsEnvironmentalMonitoringType { get; set; }

        /// <summary>
        /// Gets or sets the location hierarchy identifier.
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [Range(1, 10)]
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to animate entities on maps for this notification type.
        /// </summary>
        public bool AnimateOnMap { get; set; }

        /// <summary>
        /// Gets or sets the icon identifier.
        /// </summary>
        public string IconId { get; set; }

        /// <summary>
        /// Gets or sets the icon color.
        /// </summary>
        public string IconColor { get; set; }

        /// <summary>
        /// Gets or sets the sound identifier.
        /// </summary>
        public string SoundId { get; set; }

        /// <summary>
        /// Gets or sets the reminder frequency.
        /// </summary>
        public TimeSpan ReminderFrequency { get; set; }
    }
}
