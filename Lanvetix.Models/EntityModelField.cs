namespace Lanvetix.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents an entity model field.
    /// </summary>
    public class EntityModelField
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the descriptor.
        /// </summary>
        public Descriptor Descriptor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this field history should be stored.
        /// </summary>
        public bool IsHistoryStored { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this field is read only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this field is required.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this field value should be unique across entities of its type.
        /// </summary>
        public bool IsUnique { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this field should be visible on the entity display.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this field is transient.
        /// </summary>
        public bool IsTransient { get; set; }

        /// <summary>
        /// Gets or sets the source of the entity field value.
        /// </summary>
        public EntityModelFieldSource Source { get; set; }

        /// <summary>
        /// Gets or sets the default or transient value for this field.
        /// </summary>
        public string SourceValue { get; set; }
    }
}
