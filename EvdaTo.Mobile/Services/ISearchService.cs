using Lanvetix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Models.Search;
using SearchRequest = EvdaTo.Mobile.Models.Search.SearchRequest;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Runs entity searches and manages the recent and saved search history around them. The
    /// history calls mirror IDbClient's but take no user or customer ids. CreateRecentSearchAsync
    /// takes a SearchRequest rather than a RecentSearch.
    /// </summary>
    public interface ISearchService
    {
        Task ClearSavedSearchesAsync();
        Task CreateRecentSearchAsync(SearchRequest searchRequest);
        Task DeleteRecentSearchAsync(int recentSearchId);
        Task DeleteSavedSearchAsync(int savedSearchId);
        /// <summary>
        /// Filters by entity name and map id plus lists of entity model ids and group ids, not the
        /// model and group objects that SearchAsync takes.
        /// </summary>
        Task<List<MapEntity>> GetMapEntitiesAsync(string entityName, string mapId, List<string> entityModelIds, List<string> groupIds);
        Task<List<RecentSearch>> GetRecentSearchesAsync();
        Task<List<SavedSearch>> GetSavedSearchesAsync();
        Task RemoveSavedSearchIdOnRecentSearchesAsync(int savedSearchId);
        /// <summary>
        /// Takes a title plus the same criteria as SearchAsync, so the stored search can be run
        /// again later.
        /// </summary>
        Task<SavedSearch> SaveSearchAsync(string title, string searchText, string locationHierarchyId, List<EntityModel> entityModels, List<Group> groups);
        Task<List<EntitySearchResult>> SearchAsync(string searchText, string locationHierarchyId, List<EntityModel> entityModels, List<Group> groups);
        Task SetSavedSearchIdOnLatestRecentSearchAsync(int savedSearchId);
    }
}
