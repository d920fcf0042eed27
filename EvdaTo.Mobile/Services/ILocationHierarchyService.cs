/*
 * Declares an asynchronous contract for loading location hierarchies, either all of them or those
 * accessible from an optional starting location.
 */
using Lanvetix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    public interface ILocationHierarchyService
    {
        /// <summary>
        /// flattenList defaults to true.
        /// </summary>
        Task<List<LocationHierarchy>> GetLocationHierarchiesAsync(bool flattenList = true);
        /// <summary>
        /// The starting id defaults to null and includeAncestors defaults to true, so callers may
        /// pass neither.
        /// </summary>
        Task<List<LocationHierarchy>> GetAccessibleLocationHierarchiesAsync(string startingLocationHierarchyId = null, bool includeAncestors = true);
    }
}
