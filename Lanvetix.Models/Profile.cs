namespace Lanvetix.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Lanvetix.Models.Attributes;

    /// <summary>
    /// Represents a profile.
    /// </summary>
    public class Profile : BaseModel
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the location hierarchy identifier.
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// Gets or sets the default entity model permission (applied to entity models not explicitly listed).
        /// </summary>
        public Permission DefaultEntityModelPermission { get; set; }

        /// <summary>
        /// Gets or sets a list of additional permissions on entity models, which overrides the defaults.
        /// </summary>
        [RequiredList]
        [ValidateObject]
        public List<ObjectPermission> EntityModelPermissions { get; set; }

        /// <summary>
        /// Gets or sets the default report permission (applied to reports not explicitly listed).
        /// </summary>
        public Permission DefaultReportPermission { get; set; }

        /// <summary>
        /// Gets or sets a list of additional report permissions, which overrides the defaults.
        /// </summary>
        [ValidateObject]
        public List<ObjectPermission> ReportPermissions { get; set; }

        /// <summary>
        /// Gets or sets the default dashboard permission (applied to dashboards not explicitly listed).
        /// </summary>
        public Permission DefaultDashboardPermission { get; set; }

        /// <summary>
        /// Gets or sets a list of additional dashboard permissions, which overrides the defaults.
        /// </summary>
        [RequiredList]
        [ValidateObject]
        public List<ObjectPermission> DashboardPermissions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the admin pages are able to be accessed.
        /// </summary>
        public bool CanAccessAdminPages { get; set; }
    }
}
