namespace Lanvetix.Models
{
    using Lanvetix.Models.Constants;

    /// <summary>
    /// Represents a simple Entity Field intended for display purposes only.
    /// </summary>
    public class EntityDisplayField
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the descriptor for this field.
        /// </summary>
        public Descriptor Descriptor { get; set; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the display field type.
        /// </summary>
        public DisplayFieldType DisplayFieldType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this display field is required.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this display field is read only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }
    }
}
