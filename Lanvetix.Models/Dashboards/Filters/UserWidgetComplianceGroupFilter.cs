/*
 * Widget filter narrowing data to one compliance group by its id.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetComplianceGroupFilter
    {
        public string ComplianceGroupId { get; set; }
    }
}
