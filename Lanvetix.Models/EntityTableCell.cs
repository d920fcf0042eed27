namespace Lanvetix.Models
{
    /// <summary>
    /// Represents a cell in a table of entities.
    /// </summary>
    /// <seealso cref="Lanvetix.Models.TableCell" />
    public class EntityTableCell : TableCell
    {
        /// <summary>
        /// Gets or sets the descriptor.
        /// </summary>
        public Descriptor Descriptor { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }
    }
}
