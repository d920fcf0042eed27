using Lanvetix.Models;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// An item found by a search, as the server returns it; grouped on the results page by the
    /// location hierarchy of its location, or else its own.
    /// </summary>
    public class EntitySearchResult : Entity
    {
    }
}
