/*
 * How a location is given: none, a floor position or GPS.
 */
namespace Lanvetix.Models
{
    public enum LocationType
    {
        None,
        Floor,
        Gps
    }
}
