/*
 * Widget filter narrowing data to a single entity by its id.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetEntityFilter
    {
        public string EntityId { get; set; }
    }
}
