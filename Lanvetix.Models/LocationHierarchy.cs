namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a location hierarchy.
    /// </summary>
    public class LocationHierarchy : BaseModel
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the parent id.
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// Gets or sets the sub location hierarchies.
        /// </summary>
        public List<LocationHierarchy> SubLocationHierarchies { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="LocationHierarchy"/> is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
