namespace Lanvetix.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a customer setting.
    /// </summary>
    public class CustomerSetting : IIdName
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [Required]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        [Required]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CustomerSetting"/> has been deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets the name of the setting, defined as "<see cref="Category"/>-<see cref="Key"/>".
        /// </summary>
        public string Name => this.Category + '-' + this.Key;
    }
}
