/*
 * Declares the enum DashboardType; it defines no named values.
 */
namespace Lanvetix.Models.Dashboards
{
    public enum DashboardType
    {
    }
}
