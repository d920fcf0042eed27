using Lanvetix.Models.Rules;

namespace Lanvetix.Models
{
    /// <summary>
    /// Represents an operator filter.
    /// </summary>
    public class OperatorFilter
    {
        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the field key.
        /// </summary>
        public string FieldKey { get; set; }

        /// <summary>
        /// Gets or sets the comparison type.
        /// </summary>
        public ComparisonType ComparisonType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value { get; set; }
    }
}
