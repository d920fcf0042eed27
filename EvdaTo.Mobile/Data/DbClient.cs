/*
 * Stores each user's recent and saved searches for a customer in a local SQLite database through
 * one async connection. Every method first awaits the shared table-creation task, so the tables
 * exist before any query, whichever method runs first. Saved searches are inserted or updated by
 * Id, and recent searches are filtered by user and customer. The link from a recent search to a
 * saved search can be set on the latest one, cleared for one saved search, or cleared for all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using SQLite;
using Xamarin.Essentials;
using EvdaTo.Mobile.Models.Search;

namespace EvdaTo.Mobile.Data
{
    /// <summary>
    /// Recent and saved searches in a SQLite file in the app's data folder. A recent search's
    /// SavedSearchId links it to a saved search; 0 means none.
    /// </summary>
    public class DbClient : IDbClient
    {
        public const string DatabaseFileName = "EvdaTo.db3";

        private readonly SQLiteAsyncConnection database;
        /// <summary>
        /// CreateTablesAsync runs once, on the first read of Value, and later calls await the same
        /// task. If that task fails, Lazy keeps the faulted task, so every later call rethrows the
        /// same error.
        /// </summary>
        private readonly Lazy<Task> createTables;

        public DbClient()
        {
            database = new SQLiteAsyncConnection(Path.Combine(FileSystem.AppDataDirectory, DatabaseFileName));
            createTables = new Lazy<Task>(() => database.CreateTablesAsync<RecentSearch, SavedSearch>());
        }

        public async Task CreateRecentSearchAsync(RecentSearch recentSearch)
        {
            await createTables.Value;
            await database.InsertAsync(recentSearch);
        }

        public async Task DeleteAllSavedSearchesAsync()
        {
            await createTables.Value;
            await database.DeleteAllAsync<SavedSearch>();
            // Every recent search row, for all users and customers, gets SavedSearchId 0, so none
            // refers to a deleted saved search. The SQL uses the class and property names as table
            // and column names, which matches only while the models keep sqlite-net's default
            // mapping.
            await database.ExecuteAsync($"UPDATE {nameof(RecentSearch)} SET {nameof(RecentSearch.SavedSearchId)} = ?", 0);
        }

        public async Task DeleteRecentSearchAsync(int recentSearchId)
        {
            await createTables.Value;
            await database.DeleteAsync<RecentSearch>(recentSearchId);
        }

        public async Task DeleteSavedSearchAsync(int savedSearchId)
        {
            await createTables.Value;
            // Only the saved search row is removed. Recent searches that point at it keep its Id
            // until RemoveSavedSearchIdOnRecentSearchesAsync clears them.
            await database.DeleteAsync<SavedSearch>(savedSearchId);
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public async Task<List<RecentSearch>> GetRecentSearchesAsync(string userId, string customerId)
        {
            await createTables.Value;
            return await database.Table<RecentSearch>()
                .Where(r => r.UserId == userId && r.CustomerId == customerId)
                .OrderByDescending(r => r.Id)
                .ToListAsync();
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public async Task<List<SavedSearch>> GetSavedSearchesAsync(string userId, string customerId)
        {
            await createTables.Value;
            return await database.Table<SavedSearch>()
                .Where(s => s.UserId == userId && s.CustomerId == customerId)
                .OrderByDescending(s => s.Id)
                .ToListAsync();
        }

        public async Task RemoveSavedSearchIdOnRecentSearchesAsync(int savedSearchId)
        {
            await createTables.Value;
            await database.ExecuteAsync(
                $"UPDATE {nameof(RecentSearch)} SET {nameof(RecentSearch.SavedSearchId)} = ? WHERE {nameof(RecentSearch.SavedSearchId)} = ?",
                0, savedSearchId);
        }

        /// <summary>
        /// Inserts a new saved search (its Id is then set) or updates a stored one.
        /// </summary>
        public async Task<SavedSearch> SaveSearchAsync(SavedSearch savedSearch)
        {
            await createTables.Value;
            // Id 0 marks a search that is not yet stored; any other Id is updated in place.
            if (savedSearch.Id == 0)
            {
                await database.InsertAsync(savedSearch);
            }
            else
            {
                await database.UpdateAsync(savedSearch);
            }

            return savedSearch;
        }

        public async Task SetSavedSearchIdOnLatestRecentSearchAsync(string userId, string customerId, int savedSearchId)
        {
            await createTables.Value;
            // Picks the recent search with the highest Id for this user and customer. When there
            // is none, nothing is changed.
            var latestRecentSearch = await database.Table<RecentSearch>()
                .Where(r => r.UserId == userId && r.CustomerId == customerId)
                .OrderByDescending(r => r.Id)
                .FirstOrDefaultAsync();

            if (latestRecentSearch != null)
            {
                latestRecentSearch.SavedSearchId = savedSearchId;
                await database.UpdateAsync(latestRecentSearch);
            }
        }
    }
}
