namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents an entity.
    /// </summary>
    [Serializable]
    public class Entity : BaseModel, IGroupMember
    {
        /// <summary>
        /// Gets or sets the item id of compliance group this entity belongs to, if applicable.
        /// </summary>
        public string ComplianceGroupId { get; set; }

        /// <summary>
        /// Gets or sets the entity model id.
        /// </summary>
        [Required]
        public string EntityModelId { get; set; }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        public List<EntityField> Fields { get; set; }

        /// <summary>
        /// Gets or sets the datasource fields.
        /// </summary>
        public List<EntityDataSourceField> DataSourceFields { get; set; }

        /// <summary>
        /// Gets or sets the referenced fields.
        /// </summary>
        public List<ReferencedEntityField> ReferencedFields { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this entity has been deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public string Type => typeof(Entity).Name;

        /// <summary>
        /// Gets or sets the ids of groups this entity belongs to.
        /// </summary>
        [DistinctList]
        public List<string> GroupIds { get; set; }

        /// <summary>
        /// Gets or sets the parent id.
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// Gets or sets the last updated time.
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>
        ///  Gets or sets the created time.
        /// </summary>
        public DateTime Created { get; set; }
    }
}
