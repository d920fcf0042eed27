using System;

namespace Lanvetix.Models
{
    /// <inheritdoc />
    [System.Serializable]
    public class TableCell : ITableCell
    {
        /// <inheritdoc />
        public string ColumnId { get; set; }
        
        /// <inheritdoc />
        public string DisplayValue { get; set; }
        
        /// <inheritdoc />
        public object Value { get; set; }
    }
}
