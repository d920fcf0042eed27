namespace Lanvetix.Models
{
    using Lanvetix.Models.Constants;

    /// <summary>
    /// Represents a column header in a table of entities.
    /// </summary>
    /// <seealso cref="Lanvetix.Models.TableHeaderColumn" />
    public class EntityTableHeaderColumn : TableHeaderColumn
    {
        /// <summary>
        /// Gets or sets the descriptor.
        /// </summary>
        public Descriptor Descriptor { get; set; }

        /// <summary>
        /// Gets or sets the type of entity field this header is for.
        /// </summary>
        public DisplayFieldType DisplayFieldType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this column header is required.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this column header is read only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }
    }
}
