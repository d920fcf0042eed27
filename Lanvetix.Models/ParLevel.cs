using Lanvetix.Models.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    /// <summary>
    /// Represents a par level.
    /// </summary>
    public class ParLevel : BaseModel
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the lanvetix location hierarchy identifier.
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// Gets or sets the entity group identifier of entities being monitored for this par level (if entities monitored collectively).
        /// </summary>
        [Required]
        public string GroupMonitoredId { get; set; }

        /// <summary>
        /// Gets or sets the minimum level.
        /// </summary>
        public uint MinimumLevel { get; set; }

        /// <summary>
        /// Gets or sets the maximum level.
        /// </summary>
        public uint MaximumLevel { get; set; }

        /// <summary>
        /// Gets or sets the current level.
        /// </summary>
        public uint CurrentLevel { get; set; }

        /// <summary>
        /// Gets or sets the location ids monitored.
        /// </summary>
        public List<string> MonitoredLocations { get; set; }

        /// <summary>
        /// Gets or sets the location group ids monitored.
        /// </summary>
        public List<string> MonitoredLocationGroups { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to monitor all locations collective.
        /// </summary>
        public bool MonitorLocationsCollectively { get; set; }

        /// <summary>
        /// Gets or sets the parent par level id.
        /// </summary>
        public string ParentParLevelId { get; set; }

        /// <summary>
        /// Gets or sets the name of the area being monitored.
        /// </summary>
        [StringLength(100)]
        public string MonitoredArea { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets the <see cref="ParLevelStatus"/> of this instance.
        /// </summary>
        public ParLevelStatus CurrentStatus
        {
            // Order matters: the not-applicable test runs before range checks, so a top-level par
            // level that is not monitored collectively never reports a range status.
            get
            {
                // An empty string ParentParLevelId counts the same as null here.
                if (string.IsNullOrEmpty(this.ParentParLevelId) && !this.MonitorLocationsCollectively)
                {
                    return ParLevelStatus.NotApplicable;
                }
                else if (this.CurrentLevel < this.MinimumLevel)
                {
                    return ParLevelStatus.BelowRange;
                }
                else if (this.CurrentLevel > this.MaximumLevel)
                {
                    return ParLevelStatus.AboveRange;
                }

                // Both bounds are inclusive: current equal to minimum or maximum is InRange.
                return ParLevelStatus.InRange;
            }
        }
    }
}
