/*
 * Widget filter narrowing data to one location hierarchy by its id.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetLocationHierarchyFilter
    {
        public string LocationHierarchyId { get; set; }
    }
}
