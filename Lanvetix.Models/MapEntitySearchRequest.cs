namespace Lanvetix.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a request to search for entities on a map.
    /// </summary>
    public class MapEntitySearchRequest
    {
        /// <summary>
        /// Gets or sets the map identifier.
        /// </summary>
        [Required]
        public string MapId { get; set; }

        /// <summary>
        /// Gets or sets the entity model identifiers to filter on (optional).
        /// </summary>
        public List<string> EntityModelIds { get; set; }

        /// <summary>
        /// Gets or sets the name to filter on (optional).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the group identifiers to filter on.
        /// </summary>
        public List<string> GroupIds { get; set; }
    }
}
