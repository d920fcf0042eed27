/*
 * Declares the enum WidgetFilter; it defines no named values.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public enum WidgetFilter
    {
    }
}
