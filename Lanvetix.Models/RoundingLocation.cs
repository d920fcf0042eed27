/*
 * Per-location rounding state: assigned entity, who last rounded and when, a status, and three
 * round counters.
 */
using System;

namespace Lanvetix.Models
{
    public class RoundingLocation
    {
        public string LocationId { get; set; }
        public string AssignedEntityId { get; set; }
        public string LastRoundedBy { get; set; }
        /// <summary>
        /// Nullable, so a location can carry no last-rounded time at all.
        /// </summary>
        public DateTime? LastRounded { get; set; }
        public RoundingStatus Status { get; set; }
        /// <summary>
        /// Plain ints with no range check; nothing here ties completed to on-time plus past-due.
        /// </summary>
        public int NumberOfCompletedRounds { get; set; }
        public int NumberOfOnTimeRounds { get; set; }
        public int NumberOfPastDueRounds { get; set; }
    }
}
