using System.Collections.Generic;
using System.Threading.Tasks;
using EvdaTo.Mobile.Models.Search;

namespace EvdaTo.Mobile.Data
{
    /// <summary>
    /// Declares asynchronous storage for recent and saved searches, read per user id and customer
    /// id, with calls that link a saved-search id onto recent search records or remove it from
    /// them.
    /// </summary>
    public interface IDbClient
    {
        Task CreateRecentSearchAsync(RecentSearch recentSearch);
        Task DeleteAllSavedSearchesAsync();
        Task DeleteRecentSearchAsync(int recentSearchId);
        Task DeleteSavedSearchAsync(int savedSearchId);
        Task<List<RecentSearch>> GetRecentSearchesAsync(string userId, string customerId);
        Task<List<SavedSearch>> GetSavedSearchesAsync(string userId, string customerId);
        Task RemoveSavedSearchIdOnRecentSearchesAsync(int savedSearchId);
        /// <summary>
        /// Unlike the create and delete calls, saving returns a SavedSearch to the caller.
        /// </summary>
        Task<SavedSearch> SaveSearchAsync(SavedSearch savedSearch);
        Task SetSavedSearchIdOnLatestRecentSearchAsync(string userId, string customerId, int savedSearchId);
    }
}
