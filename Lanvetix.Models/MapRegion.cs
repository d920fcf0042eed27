namespace Lanvetix.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a list of points that belong to a <see cref="Location"/> on a map.
    /// </summary>
    public class MapRegion
    {
        /// <summary>
        /// Gets or sets the location identifier.
        /// </summary>
        [Required]
        public string LocationId { get; set; }

        /// <summary>
        /// Gets or sets the shape.
        /// </summary>
        [Required]
        public Polygon Shape { get; set; }
    }
}
