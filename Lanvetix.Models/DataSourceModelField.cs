namespace Lanvetix.Models
{
    /// <summary>
    /// Represents a data source model field.
    /// </summary>
    public class DataSourceModelField : BaseModel
    {
        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the descriptor.
        /// </summary>
        public Descriptor Descriptor { get; set; }
    }
}
