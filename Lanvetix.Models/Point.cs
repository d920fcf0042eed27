namespace Lanvetix.Models
{
    /// <summary>
    /// Represents a point.
    /// </summary>
    public class Point
    {
        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        public double Y { get; set; }
    }
}
