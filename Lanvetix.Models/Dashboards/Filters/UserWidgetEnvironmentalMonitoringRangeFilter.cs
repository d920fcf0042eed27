/*
 * Widget filter holding one RangeType value for environmental monitoring views.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetEnvironmentalMonitoringRangeFilter
    {
        public RangeType RangeType { get; set; }
    }
}
