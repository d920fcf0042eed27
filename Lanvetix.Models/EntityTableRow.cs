namespace Lanvetix.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a row in an entity table.
    /// </summary>
    /// <seealso cref="Lanvetix.Models.ITableRow" />
    public class EntityTableRow : ITableRow
    {
        /// <summary>
        /// Gets or sets the cells.
        /// </summary>
        public List<ITableCell> Cells { get; set; }

        /// <summary>
        /// Gets or sets the sub table.
        /// </summary>
        public ITable SubTable { get; set; }
    }
}
