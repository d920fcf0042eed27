namespace Lanvetix.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents an association between a field in an entity model and a field in a data source model.
    /// </summary>
    public class DataSourceLink
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the data source model id.
        /// </summary>
        [Required]
        public string DataSourceModelId { get; set; }

        /// <summary>
        /// Gets or sets the data source model field id.
        /// </summary>
        [Required]
        public string DataSourceModelFieldId { get; set; }

        /// <summary>
        /// Gets or sets the field name in the associated entity model.
        /// </summary>
        [Required]
        public string EntityModelFieldName { get; set; }

        /// <summary>
        /// Gets or sets the field name in the associated data source model.
        /// </summary>
        public string DataSourceModelFieldName { get; set; }
    }
}
