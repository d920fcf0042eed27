namespace Lanvetix.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a table of entity rows.
    /// </summary>
    /// <seealso cref="Lanvetix.Models.ITable" />
    public class EntityTable : ITable
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the subtitle.
        /// </summary>
        public string Subtitle { get; set; }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        public List<ITableHeaderColumn> Columns { get; set; }

        /// <summary>
        /// Gets or sets the rows.
        /// </summary>
        public List<ITableRow> Rows { get; set; }
    }
}
