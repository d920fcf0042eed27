/*
 * Declares the enum DashboardLayoutSlotPosition; it defines no named values.
 */
namespace Lanvetix.Models.Dashboards
{
    public enum DashboardLayoutSlotPosition
    {
    }
}
