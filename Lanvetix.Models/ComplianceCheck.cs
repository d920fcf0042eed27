namespace Lanvetix.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a compliance check.
    /// </summary>
    public class ComplianceCheck
    {
        /// <summary>
        /// Gets or sets the compliance group id.
        /// </summary>
        [Required]
        public string ComplianceGroupId { get; set; }

        /// <summary>
        /// Gets or sets the corrective action.
        /// </summary>
        [StringLength(500)]
        public string CorrectiveAction { get; set; }

        /// <summary>
        /// Gets or sets the date and time the compliance check was created.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the entity id.
        /// </summary>
        [Required]
        public string EntityId { get; set; }

        /// <summary>
        /// Gets or sets the data value.
        /// </summary>
        public double DataValue { get; set; }

        /// <summary>
        /// Gets or sets the date and time the data value was recorded.
        /// </summary>
        public DateTime? DataValueTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the value type.
        /// </summary>
        public EnvironmentalMonitoringType ValueType { get; set; }

        /// <summary>
        /// Gets or sets the range status.
        /// </summary>
        public EnvironmentalMonitoringStatusType RangeStatus { get; set; }
    }
}
