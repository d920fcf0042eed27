namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents an entity that contains a list of child entities.
    /// </summary>
    public class Group : BaseModel, IGroupMember
    {
        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the parent identifier.
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// Gets or sets the members.
        /// </summary>
        public List<IGroupMember> Members { get; set; }

        /// <summary>
        /// Gets or sets the allowed group member types.
        /// </summary>
        [DistinctList]
        [RequiredList]
        public List<string> AllowedTypes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether not sub-groups are allowed for this group.
        /// </summary>
        public bool AreSubGroupsAllowed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a notification group.
        /// </summary>
        public bool IsNotificationGroup { get; set; }

        /// <summary>
        /// Gets or sets the location hierarchy identifier.
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public string Type => "Group";
    }
}
