namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a custom list.
    /// </summary>
    public class CustomList : BaseModel
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [RequiredList]
        [ValidateObject]
        public List<CustomListItem> ListItems { get; set; }

        /// <summary>
        /// Gets or sets the location hierarchy identifier.
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
