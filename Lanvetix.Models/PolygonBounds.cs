namespace Lanvetix.Models
{
    /// <summary>
    /// Represents bounds for a polygon.
    /// </summary>
    public class PolygonBounds
    {
        /// <summary>
        /// Gets or sets the coordinate defining the start of the rectangle.
        /// </summary>
        public double StartX { get; set; }

        /// <summary>
        /// Gets or sets the coordinate defining the start of the rectangle.
        /// </summary>
        public double StartY { get; set; }

        /// <summary>
        /// Gets or sets the coordinate defining the end of the rectangle.
        /// </summary>
        public double EndX { get; set; }

        /// <summary>
        /// Gets or sets the coordinate defining the end of the rectangle.
        /// </summary>
        public double EndY { get; set; }
    }
}
