namespace Lanvetix.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a map.
    /// </summary>
    [Serializable]
    public class Map : Entity
    {
        /// <summary>
        /// Gets or sets the list of location identifiers represented in this map.
        /// </summary>
        public List<string> LocationIds { get; set; } = new List<string>();

        /// <summary>
        /// Gets or sets the height in pixels.
        /// </summary>
        public int? Height { get; set; }

        /// <summary>
        /// Gets or sets the width in pixels.
        /// </summary>
        public int? Width { get; set; }

        /// <summary>
        /// Gets or sets the scale (distance between two scaled points in pixels).
        /// </summary>
        public float Scale { get; set; }

        /// <summary>
        /// Gets or sets the binary identifier.
        /// </summary>
        [Required]
        public string BinaryId { get; set; }
    }
}
