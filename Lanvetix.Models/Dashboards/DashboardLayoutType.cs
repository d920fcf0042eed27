/*
 * Declares the enum DashboardLayoutType; it defines no named values.
 */
namespace Lanvetix.Models.Dashboards
{
    public enum DashboardLayoutType
    {
    }
}
