namespace Lanvetix.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Lanvetix.Models.Attributes;

    /// <summary>
    /// Represents a data source.
    /// </summary>
    public class DataSource : BaseModel
    {
        /// <summary>
        /// Gets or sets the datasource model to use as a template.
        /// </summary>
        [Required]
        public string DataSourceModelId { get; set; }

        /// <summary>
        /// Gets or sets the list of configurations available to this data source.
        /// </summary>
        [ValidateObject]
        public List<DataSourceConfiguration> Configurations { get; set; }

        /// <summary>
        /// Gets or sets the list of configuration keys available for this data source.
        /// </summary>
        [DistinctList]
        public List<string> ConfigurationKeys { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this data source has been deleted.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
