namespace Lanvetix.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents an entity search request.
    /// </summary>
    public class EntitySearchRequest : SearchRequest
    {
        /// <summary>
        /// Gets or sets the ids of entity models to filter on (only returns entities associated with these models).
        /// </summary>
        public List<string> EntityModelIds { get; set; }

        /// <summary>
        /// Gets or sets the ids of groups to filter on (only returns entities that are in one of these groups).
        /// </summary>
        public List<string> GroupIds { get; set; }
    }
}
