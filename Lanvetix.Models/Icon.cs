namespace Lanvetix.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a map icon.
    /// </summary>
    public class Icon : BaseModel
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [Required]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [Required]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the industry.
        /// </summary>
        public string IndustryId { get; set; }

        /// <summary>
        /// Gets or sets the image identifier.
        /// </summary>
        public string ImageId { get; set; }

        /// <summary>
        /// Gets or sets the minimum offset x.
        /// </summary>
        public int OffsetX { get; set; }

        /// <summary>
        /// Gets or sets the minimum offset y.
        /// </summary>
        public int OffsetY { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
