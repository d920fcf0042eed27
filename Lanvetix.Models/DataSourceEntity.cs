namespace Lanvetix.Models
{
    /// <summary>
    /// Represents an association between an entity and a data source.
    /// </summary>
    public class DataSourceEntity
    {
        /// <summary>
        /// Gets or sets the entity identifier.
        /// </summary>
        public string EntityId { get; set; }

        /// <summary>
        /// Gets or sets the data source identifier.
        /// </summary>
        public string DataSourceId { get; set; }

        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        public string CustomerId { get; set; }
    }
}
