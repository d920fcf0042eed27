/*
 * Widget filter narrowing data to a single group by its id.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetGroupFilter
    {
        public string GroupId { get; set; }
    }
}
