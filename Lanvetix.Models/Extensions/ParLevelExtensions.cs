/*
 * Decides whether a par level covers a location, either by listing the location's id directly or
 * by sharing one of the location's group ids.
 */
using Lanvetix.Models;

namespace Lanvetix.Models.Extensions
{
    public static class ParLevelExtensions
    {
        public static bool IsMonitoringLocation(this ParLevel parLevel, Location location)
        {
            // A par level with no parent that does not monitor collectively covers nothing,
            // whatever its lists contain.
            if (string.IsNullOrEmpty(parLevel.ParentParLevelId) && !parLevel.MonitorLocationsCollectively)
            {
                return false;
            }

            if (location == null)
            {
                return false;
            }

            if (parLevel.MonitoredLocations.Contains(location.Id))
            {
                return true;
            }

            if (!parLevel.MonitoredLocationGroups.Any())
            {
                return false;
            }

            return location.GroupIds.Intersect(parLevel.MonitoredLocationGroups).Any();
        }
    }
}
