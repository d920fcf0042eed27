using Newtonsoft.Json;
using SQLite;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// A search the user ran, kept per user and customer. SavedSearchId links it to the saved
    /// search made from it; zero means none.
    /// </summary>
    public class RecentSearch : StoredSearch
    {
        public int SavedSearchId { get; set; }

        [Ignore, JsonIgnore]
        public bool IsSaved => SavedSearchId > 0;
    }
}
