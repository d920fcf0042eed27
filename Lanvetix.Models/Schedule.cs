using System;

namespace Lanvetix.Models
{
    /// <summary>
    /// Schedule used for timing for different cron jobs
    /// </summary>
    public class Schedule
    {
        /// <summary>
        /// The daysOfWeek schedule. To run a job on Tuesday and Wednesday,
        /// set this as enum DaysOfWeek.Tue | DaysOfWeek.Wed
        /// </summary>
        public DaysOfWeek DaysOfWeek { get; set; }

        /// <summary>
        /// Optional. End date the Schedule is effective
        /// default: null (indefinite)
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Schedule Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Whether the schedule is active
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Frequency - how often the job should trigger in x number of days
        /// </summary>
        public ScheduleFrequency ScheduleFrequency { get; set; }

        /// <summary>
        /// Start date for schedule to be effective
        /// </summary>
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Timezone for effective times
        /// </summary>
        public string TimeZone { get; set; }
    }
}
