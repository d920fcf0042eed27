/*
 * Loads the current customer's groups from the data service and narrows them by allowed type, by
 * location hierarchy, or to the descendants of chosen groups. GetGroupsAsync builds the request
 * path from the session user's customer id. FilterGroupsAsync runs the type and location filters
 * separately and intersects the results. GetDescendantGroupsAsync fetches every group, applies the
 * location filter, then follows ParentId links below each starting group. Each filter hands back
 * its input unchanged when its argument is absent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;
using EvdaTo.Mobile.Services;

namespace EvdaTo.Mobile.Services
{
    public class GroupService : IGroupService
    {
        // Services
        private readonly IDataService dataService;
        private readonly ILocationHierarchyService locationHierarchyService;
        private readonly ISessionService sessionService;

        public GroupService()
        {
            // The services are resolved from DependencyService when the object is constructed, so
            // they must be registered before a GroupService is created.
            dataService = DependencyService.Get<IDataService>();
            locationHierarchyService = DependencyService.Get<ILocationHierarchyService>();
            sessionService = DependencyService.Get<ISessionService>();
        }

        public async Task<List<Group>> GetGroupsAsync(bool includeAncestorLocationHierarchies = true)
        {
            // The current user must be signed in so that UserCustomer is available, and the bool
            // is written into the query string as True or False.
            var customerId = sessionService.CurrentUser.UserCustomer
                .CustomerId;

            return await dataService.GetAsync<List<Group>>($"customers/{customerId}/groups?includeAncestorLocationHierarchies={includeAncestorLocationHierarchies}");
        }

        public async Task<List<Group>> FilterGroupsAsync(List<Group> flattenedGroups, string locationHierarchyId = null, List<string> allowedTypes = null)
        {
            // With both filters absent, each filter returns the full list, so the intersection is
            // every group; Intersect yields each element once.
            var allFlattenedGroupsForAllowedTypes = GetGroupsByAllowedTypes(flattenedGroups, allowedTypes);
            var allFlattenedGroupsForLocationHierarchy = await GetGroupsByLocationHierarchyId(flattenedGroups, locationHierarchyId);

            return allFlattenedGroupsForAllowedTypes.Intersect(allFlattenedGroupsForLocationHierarchy).ToList();
        }

        public async Task<List<Group>> GetDescendantGroupsAsync(List<string> startingGroupIds, string startingLocationHierarchyId)
        {
            // Get all flattened groups first
            var allFlattenedGroups = await GetGroupsAsync();
            
            // Filter all flattened groups down to only the way the user would have filtered them
            var filteredFlattenedByLocationHierarchy = await GetGroupsByLocationHierarchyId(allFlattenedGroups,
                startingLocationHierarchyId);
            
            // Now iterate through the starting groups and get all of their descendant groups
            var descendants = new List<Group>();
            foreach (var startingGroupId in startingGroupIds)
            {
                // The search only sees the location-filtered list, so a starting group outside the
                // accessible hierarchies is not found and adds nothing.
                var descendantsForCurrentGroup = GetDescendantGroups(startingGroupId, filteredFlattenedByLocationHierarchy);
                descendants.AddRange(descendantsForCurrentGroup);
            }

            // A group reached from more than one starting group is kept once; for example,
            // starting groups A and its child B both yield B's children.
            return descendants.Distinct().ToList();
        }

        private List<Group> GetGroupsByAllowedTypes(List<Group> allFlattenedGroups, List<string> allowedTypes = null)
        {
            // A null or empty list means no type filtering.
            if (allowedTypes == null || allowedTypes.Count == 0)
            {
                return allFlattenedGroups;
            }
            
            // Loop through each provided allowed typeId and grab all groups that include it as an allowed type
            var allGroupsForAllowedTypes = new List<Group>();
            foreach (var allowedTypeId in allowedTypes)
            {
                // A group that matches several allowed types is added once for each match.
                var groupsForAllowedType = allFlattenedGroups.Where(g =>
                    g.AllowedTypes.Any(allowedType => allowedType == allowedTypeId));
                
                allGroupsForAllowedTypes.AddRange(groupsForAllowedType);
            }
            
            // Filter list to be distinct due to overlap
            return allGroupsForAllowedTypes.Distinct().ToList();
        }

        private async Task<List<Group>> GetGroupsByLocationHierarchyId(List<Group> allFlattenedGroups,
            string startingLocationHierarchyId = null)
        {

            // Only null skips filtering; an empty string is still sent to the hierarchy service.
            if (startingLocationHierarchyId == null)
            {
                return allFlattenedGroups;
            }
            
            // Get list of all LocationHierarchies (flattened) for the provided starting location hierarchy
            var allLocationHierarchies =
                await locationHierarchyService.GetAccessibleLocationHierarchiesAsync(startingLocationHierarchyId, includeAncestors: true);
            // These are the ids of the starting hierarchy together with its ancestors, and a group
            // is kept when its LocationHierarchyId is among them.
            var accessibleLocationHierarchyIds = allLocationHierarchies.Select(l => l.Id).ToList();
            
            // Filter all flattened groups by accessibleLocationHierarchyIds
            return allFlattenedGroups.Where(g => accessibleLocationHierarchyIds.Contains(g.LocationHierarchyId)).ToList();
        }

        private List<Group> GetDescendantGroups(string startingGroupId, List<Group> groups)  
        {  
            var startingGroup = groups.FirstOrDefault(g => g.Id == startingGroupId);  
            if (startingGroup == null)  
            {  
                return new List<Group>();  
            }  
          
            var descendantGroups = new List<Group>();  
            // The local function appends to the captured descendantGroups in depth-first order,
            // and the starting group itself is excluded. For example, A with children B and D,
            // where B has a child C, gives B, C, D.
            GetDescendantGroupsSearch(startingGroup);  
            
            return descendantGroups;  
          
            void GetDescendantGroupsSearch(Group currentGroup)  
            {  
                var childGroups = groups.Where(g => g.ParentId == currentGroup.Id).ToList();  
                if (childGroups.Count == 0)  
                {  
                    return;  
                }  
                  
                foreach (var childGroup in childGroups)  
                {  
                    descendantGroups.Add(childGroup);  
                    GetDescendantGroupsSearch(childGroup);  
                }  
            }  
        }
    }
}
