/*
 * Widget time interval: an amount in a time unit, with an on/off flag.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetTimeIntervalFilter
    {
        public int Interval { get; set; }
        public TimeUnit Unit { get; set; }
        public bool Enabled { get; set; }
    }
}
