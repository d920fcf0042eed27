/*
 * Widget filter choosing which environmental monitoring view type is displayed.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetEnvironmentalMonitoringTypeFilter
    {
        public EnvironmentalMonitoringViewType ViewType { get; set; }
    }
}
