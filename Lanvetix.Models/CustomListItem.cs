namespace Lanvetix.Models
{
    /// <summary>
    /// Represents a custom list item.
    /// </summary>
    public class CustomListItem : BaseModel
    {
        /// <summary>
        /// Gets or sets the sequence number.
        /// </summary>
        public int SequenceNumber { get; set; }
    }
}
