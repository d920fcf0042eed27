namespace Lanvetix.Models
{
    using System;

    /// <summary>
    /// Represents an entity field (all non-guid values are strings as this is JSON).
    /// </summary>
    [Serializable]
    public class EntityField
    {
        /// <summary>
        /// Gets or sets the entity model field id.
        /// </summary>
        public string EntityModelFieldId { get; set; }

        /// <summary>
        /// Gets or sets the value of this field (all non-guid values are strings as this is JSON).
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the display value for of this field, aids in display data correctly.
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// Gets or sets the last updated time.
        /// </summary>
        public DateTime? LastUpdated { get; set; }

        /// <summary>
        /// Gets or sets the descriptor for this field.
        /// </summary>
        public Descriptor Descriptor { get; set; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is transient.
        /// </summary>
        public bool IsTransient { get; set; }
    }
}
