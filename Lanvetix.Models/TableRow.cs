using System.Collections.Generic;

namespace Lanvetix.Models
{
    /// <inheritdoc />
    [System.Serializable]
    public class TableRow : ITableRow
    {
        /// <inheritdoc />
        public ITable SubTable { get; set; }

        /// <inheritdoc />
        public List<ITableCell> Cells { get; set; } = new List<ITableCell>();
    }
}
