/*
 * Loads the customer's location hierarchy tree and works out which hierarchies can be reached from
 * a starting point. The tree always comes fresh from the server. It is returned as is or flattened
 * depth first into one list, which GetAccessibleLocationHierarchiesAsync searches by Id and
 * ParentId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Services
{
    public class LocationHierarchyService : ILocationHierarchyService
    {
        // Services
        private readonly IDataService dataService;
        private readonly ISessionService sessionService;

        public LocationHierarchyService()
        {
            dataService = DependencyService.Get<IDataService>();
            sessionService = DependencyService.Get<ISessionService>();
        }

        public async Task<List<LocationHierarchy>> GetLocationHierarchiesAsync(bool flattenList = true)
        {
            var customerId = sessionService.CurrentUser.UserCustomer.CustomerId;

            // Not served from the cache: SessionService.IsSessionActive checks the session with
            // this call.
            var tree = await dataService.GetAsync<List<LocationHierarchy>>($"customers/{customerId}/location-hierarchies", forceRefresh: true);

            return flattenList ? Flatten(tree) : tree;
        }

        public async Task<List<LocationHierarchy>> GetAccessibleLocationHierarchiesAsync(string startingLocationHierarchyId = null, bool includeAncestors = true)
        {
            // With no starting id, the signed-in user's own location hierarchy is used.
            startingLocationHierarchyId = startingLocationHierarchyId ?? sessionService.CurrentUser.UserCustomer.LocationHierarchyId;

            var allLocationHierarchies = await GetLocationHierarchiesAsync(true);
            var startingLocationHierarchy = allLocationHierarchies.FirstOrDefault(l => l.Id == startingLocationHierarchyId);
            if (startingLocationHierarchy == null)
            {
                // An id found nowhere in the tree gives an empty list rather than an error.
                return new List<LocationHierarchy>();
            }

            // The starting hierarchy with everything beneath it, then, when asked, the chain of
            // parents up to the root (not the parents' other branches).
            var accessible = Flatten(new List<LocationHierarchy> { startingLocationHierarchy });
            // For example, take a root A holding B, with B holding C and D. Starting at B gives B,
            // C, D and then A; starting at A gives A, B, C, D and no ancestors.
            if (includeAncestors)
            {
                var parent = allLocationHierarchies.FirstOrDefault(l => l.Id == startingLocationHierarchy.ParentId);
                while (parent != null)
                {
                    accessible.Add(parent);
                    // Each step looks up the current parent's ParentId in the flattened list. The
                    // walk stops at the first id not found there, such as the root's.
                    parent = allLocationHierarchies.FirstOrDefault(l => l.Id == parent.ParentId);
                }
            }

            return accessible;
        }

        /// <summary>
        /// Each hierarchy followed by its sub-hierarchies, depth first.
        /// </summary>
        private static List<LocationHierarchy> Flatten(IEnumerable<LocationHierarchy> locationHierarchies)
        {
            var flattened = new List<LocationHierarchy>();
            // A null list adds nothing, and so does a leaf whose SubLocationHierarchies is null.
            foreach (var locationHierarchy in locationHierarchies ?? Enumerable.Empty<LocationHierarchy>())
            {
                flattened.Add(locationHierarchy);
                flattened.AddRange(Flatten(locationHierarchy.SubLocationHierarchies));
            }

            return flattened;
        }
    }
}
