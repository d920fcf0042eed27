/*
 * A window given by start and end days plus start and end times of day.
 */
using System;

namespace Lanvetix.Models.Rules
{
    public class Interval
    {
        public string Id { get; set; }
        public DaysOfWeek StartDay { get; set; }
        public DaysOfWeek EndDay { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
    }
}
