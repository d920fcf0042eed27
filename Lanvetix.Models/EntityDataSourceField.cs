namespace Lanvetix.Models
{
    using System;

    /// <summary>
    /// Represents a field in an entity, configured to expose its value to a data source.
    /// </summary>
    [Serializable]
    public class EntityDataSourceField
    {
        /// <summary>
        /// Gets or sets the data source id.
        /// </summary>
        public string DataSourceId { get; set; }

        /// <summary>
        /// Gets or sets the data source model field name.
        /// </summary>
        public string DataSourceModelFieldName { get; set; }
    }
}
