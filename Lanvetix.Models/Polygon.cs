namespace Lanvetix.Models
{
    using System;

    /// <summary>
    /// Represents a polygon.
    /// </summary>
    [Serializable]
    public class Polygon
    {
        /// <summary>
        /// Gets or sets the coordinates.
        /// </summary>
        public double[][] Coordinates { get; set; }
    }
}
