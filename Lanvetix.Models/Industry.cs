namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;

    /// <summary>
    /// Represents an industry.
    /// </summary>
    public class Industry : BaseModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Industry"/> has been deleted.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
