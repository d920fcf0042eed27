/*
 * Declares the enum WidgetType; it defines no named values.
 */
namespace Lanvetix.Models.Dashboards
{
    public enum WidgetType
    {
    }
}
