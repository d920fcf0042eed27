using Lanvetix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Loads groups, filters a given group list by location hierarchy and allowed types (both
    /// optional and null by default), and gets the descendant groups of starting group ids under a
    /// starting location hierarchy.
    /// </summary>
    public interface IGroupService
    {
        Task<List<Group>> GetGroupsAsync(bool includeAncestorLocationHierarchies = true);
        Task<List<Group>> FilterGroupsAsync(List<Group> groups, string locationHierarchyId = null, List<string> allowedTypes = null);
        Task<List<Group>> GetDescendantGroupsAsync(List<string> startingGroupIds, string startingLocationHierarchyId);
    }
}
