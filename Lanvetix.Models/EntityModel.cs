namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents an entity model.
    /// </summary>
    public class EntityModel : BaseModel
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether entities created from this model should allow duplicate names.
        /// </summary>
        public bool AreDuplicatesAllowed { get; set; }

        /// <summary>
        /// Gets or sets a list of entity capabilities (IE: Can be placed on a map, participate in compliance checks, etc).
        /// </summary>
        public List<EntityModelCapability> Capabilities { get; set; }

        /// <summary>
        /// Gets or sets the list of fields available in the model.
        /// </summary>
        public List<EntityModelField> Fields { get; set; }

        /// <summary>
        /// Gets or sets all fields referenced by this entity model via its <see cref="DataSourceLinks"/>.
        /// </summary>
        public List<EntityModelField> ReferencedFields { get; set; }

        /// <summary>
        /// Gets or sets the list of data source field links available in the model.
        /// </summary>
        [ValidateObject]
        public List<DataSourceLink> DataSourceLinks { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this entity model has been deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the icon id.
        /// </summary>
        public string IconId { get; set; }

        /// <summary>
        /// Gets or sets the parent id.
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// Gets or sets the type of model.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public EntityModelType ModelType { get; set; }
    }
}
