/*
 * Three battery levels, ordered Normal, Low, then Critical.
 */
namespace Lanvetix.Models
{
    public enum BatteryStatus
    {
        Normal,
        Low,
        Critical
    }
}
