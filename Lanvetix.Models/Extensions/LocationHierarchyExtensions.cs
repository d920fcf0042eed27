/*
 * Checks, by depth-first recursion, whether a hierarchy id belongs to this node or to any node
 * beneath it.
 */
namespace Lanvetix.Models.Extensions
{
    public static class LocationHierarchyExtensions
    {
        public static bool IsMemberOfHierarchy(this LocationHierarchy locationHierarchy, string locationHierarchyId)
        {
            if (locationHierarchy.Id == locationHierarchyId)
            {
                return true;
            }

            // Stops at the first matching branch; a node with an empty SubLocationHierarchies list
            // ends its branch with false.
            foreach (var subLocationHierarchy in locationHierarchy.SubLocationHierarchies)
            {
                if (subLocationHierarchy.IsMemberOfHierarchy(locationHierarchyId))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
