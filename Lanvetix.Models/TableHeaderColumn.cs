namespace Lanvetix.Models
{
    /// <inheritdoc />
    [System.Serializable]
    public class TableHeaderColumn : ITableHeaderColumn
    {
        /// <inheritdoc />
        public string Id { get; set; }
        
        /// <inheritdoc />
        public string Label { get; set; }
        
        /// <inheritdoc />
        public DataType DataType { get; set; }
    }
}
