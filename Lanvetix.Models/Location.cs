namespace Lanvetix.Models
{
    using System;

    /// <summary>
    /// Represents a location.
    /// </summary>
    [Serializable]
    public class Location : Entity
    {
        /// <summary>
        /// Gets or sets the parent map identifier.
        /// </summary>
        public string ParentMapId { get; set; }

        /// <summary>
        /// Gets or sets the shape.
        /// </summary>
        public Polygon Shape { get; set; }
    }
}
