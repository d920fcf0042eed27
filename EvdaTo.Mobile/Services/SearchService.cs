/*
 * Sends entity searches to the server and keeps the user's recent and saved searches in the local
 * database. Server calls go through dataService and put the current customer id in the URL. Local
 * rows are stamped with the current user and customer ids, which the getters then use to read back
 * only that pair's rows. The two private mappers copy just the id and name of each chosen item
 * type and group into the stored rows. Every member reads sessionService.CurrentUser, so a user
 * must be signed in before any of them is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;
using EvdaTo.Mobile.Data;
using EvdaTo.Mobile.Models.Search;
using SearchRequest = EvdaTo.Mobile.Models.Search.SearchRequest;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Searches run on the server; recent and saved searches are kept on the phone for the
    /// signed-in user and customer.
    /// </summary>
    public class SearchService : ISearchService
    {
        // Services
        private readonly IDataService dataService;
        private readonly IDbClient dbClient;
        private readonly ISessionService sessionService;

        public SearchService()
        {
            dataService = DependencyService.Get<IDataService>();
            dbClient = DependencyService.Get<IDbClient>();
            sessionService = DependencyService.Get<ISessionService>();
        }

        /// <summary>
        /// Read on every call rather than cached, so the next call picks up a change of session
        /// user.
        /// </summary>
        private string UserId => sessionService.CurrentUser.Id;

        /// <summary>
        /// Also read on every call; it goes through UserCustomer, so that must be set for the
        /// signed-in user.
        /// </summary>
        private string CustomerId => sessionService.CurrentUser.UserCustomer.CustomerId;

        public Task ClearSavedSearchesAsync()
        {
            return dbClient.DeleteAllSavedSearchesAsync();
        }

        public Task CreateRecentSearchAsync(SearchRequest searchRequest)
        {
            // Created is in UTC. SavedSearchId carries over from the request, which links the new
            // recent row to a saved search when the search came from one. Null item type or group
            // lists in the request are stored as null, because the mappers pass null through.
            return dbClient.CreateRecentSearchAsync(new RecentSearch
            {
                UserId = UserId,
                CustomerId = CustomerId,
                SearchText = searchRequest.SearchText,
                LocationHierarchyId = searchRequest.LocationHierarchyId,
                SavedSearchId = searchRequest.SavedSearchId,
                Created = DateTime.UtcNow,
                EntityModels = ToSavedSearchEntityModels(searchRequest.EntityModels),
                Groups = ToSavedSearchGroups(searchRequest.Groups)
            });
        }

        public Task DeleteRecentSearchAsync(int recentSearchId)
        {
            return dbClient.DeleteRecentSearchAsync(recentSearchId);
        }

        public Task DeleteSavedSearchAsync(int savedSearchId)
        {
            return dbClient.DeleteSavedSearchAsync(savedSearchId);
        }

        public Task<List<MapEntity>> GetMapEntitiesAsync(string entityName, string mapId, List<string> entityModelIds, List<string> groupIds)
        {
            // The map id goes in both the URL and the body. Unlike SearchAsync, null id lists are
            // passed on unchanged.
            return dataService.PostAsync<List<MapEntity>>($"customers/{CustomerId}/maps/{mapId}/entities/search", new MapEntitySearchRequest
            {
                MapId = mapId,
                Name = entityName,
                EntityModelIds = entityModelIds,
                GroupIds = groupIds
            });
        }

        public Task<List<RecentSearch>> GetRecentSearchesAsync()
        {
            return dbClient.GetRecentSearchesAsync(UserId, CustomerId);
        }

        public Task<List<SavedSearch>> GetSavedSearchesAsync()
        {
            return dbClient.GetSavedSearchesAsync(UserId, CustomerId);
        }

        public Task RemoveSavedSearchIdOnRecentSearchesAsync(int savedSearchId)
        {
            return dbClient.RemoveSavedSearchIdOnRecentSearchesAsync(savedSearchId);
        }

        public Task<SavedSearch> SaveSearchAsync(string title, string searchText, string locationHierarchyId, List<EntityModel> entityModels, List<Group> groups)
        {
            // Stamped with the current user and customer, so the row appears only in that pair's
            // saved list. The row that dbClient returns is handed back to the caller.
            return dbClient.SaveSearchAsync(new SavedSearch
            {
                UserId = UserId,
                CustomerId = CustomerId,
                Title = title,
                SearchText = searchText,
                LocationHierarchyId = locationHierarchyId,
                Created = DateTime.UtcNow,
                EntityModels = ToSavedSearchEntityModels(entityModels),
                Groups = ToSavedSearchGroups(groups)
            });
        }

        public Task<List<EntitySearchResult>> SearchAsync(string searchText, string locationHierarchyId, List<EntityModel> entityModels, List<Group> groups)
        {
            // Only the ids of the chosen item types and groups are sent, and a null list becomes
            // an empty one, so the body always carries both lists. For example, groups with ids
            // "a" and "b" give GroupIds ["a", "b"].
            return dataService.PostAsync<List<EntitySearchResult>>($"customers/{CustomerId}/entities/search", new EntitySearchRequest
            {
                Name = searchText,
                LocationHierarchyId = locationHierarchyId,
                EntityModelIds = entityModels?.Select(em => em.Id).ToList() ?? new List<string>(),
                GroupIds = groups?.Select(g => g.Id).ToList() ?? new List<string>()
            });
        }

        public Task SetSavedSearchIdOnLatestRecentSearchAsync(int savedSearchId)
        {
            // dbClient decides which row counts as the latest; the lookup is limited to the
            // current user and customer.
            return dbClient.SetSavedSearchIdOnLatestRecentSearchAsync(UserId, CustomerId, savedSearchId);
        }

        private static List<SavedSearchEntityModel> ToSavedSearchEntityModels(List<EntityModel> entityModels)
        {
            // Null in gives null out and an empty list gives an empty list; only EntityModelId and
            // Name are kept.
            return entityModels?.Select(em => new SavedSearchEntityModel { EntityModelId = em.Id, Name = em.Name }).ToList();
        }

        private static List<SavedSearchGroup> ToSavedSearchGroups(List<Group> groups)
        {
            // Same mapping for groups, keeping only GroupId and Name.
            return groups?.Select(g => new SavedSearchGroup { GroupId = g.Id, Name = g.Name }).ToList();
        }
    }
}
