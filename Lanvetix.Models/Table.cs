using System.Collections.Generic;

namespace Lanvetix.Models
{
    /// <inheritdoc />
    [System.Serializable]
    public class Table : ITable
    {
        /// <inheritdoc />
        public string Title { get; set; }

        /// <inheritdoc />
        public string Subtitle { get; set; }

        /// <inheritdoc />
        public List<ITableHeaderColumn> Columns { get; set; } = new List<ITableHeaderColumn>();

        /// <inheritdoc />
        public List<ITableRow> Rows { get; set; } = new List<ITableRow>();
    }
}
