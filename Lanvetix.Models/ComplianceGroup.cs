namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a compliance group.
    /// </summary>
    public class ComplianceGroup : BaseModel
    {
        /// <summary>
        /// Gets or sets the number of compliance checks that should be performed each day.
        /// </summary>
        [Range(1, 2)]
        public int ChecksPerDay { get; set; }

        /// <summary>
        /// Gets or sets the id of the notification type to trigger when a compliance check fails to record or an environmental monitoring check is out of range.
        /// </summary>
        public string CorrectiveActionsNotificationTypeId { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the first check.
        /// </summary>
        [Range(0, 23)]
        public int FirstCheck { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the location hierarchy identifier.
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// Gets or sets the members.
        /// </summary>
        public List<IGroupMember> Members { get; set; }

        /// <summary>
        /// Gets or sets the schedules.
        /// </summary>
        public List<Schedule> Schedules { get; set; }

        /// <summary>
        /// Gets or sets the second check.
        /// </summary>
        [Range(0, 23)]
        public int SecondCheck { get; set; }

        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        [Range(1, 24)]
        public int Threshold { get; set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public string Type => typeof(ComplianceGroup).Name;
    }
}
