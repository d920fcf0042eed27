/*
 * Widget date filter: a preset range type plus explicit start and end dates.
 */
using System;

namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetDateRangeFilter
    {
        public DateRangeType RangeType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
