namespace Lanvetix.Models
{
    /// <summary>
    /// Represents an entity with its map coordinates.
    /// </summary>
    public class MapEntity
    {
        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Gets or sets the entity identifier.
        /// </summary>
        public string EntityId { get; set; }

        /// <summary>
        /// Gets or sets the name of the entity.
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// Gets or sets the name of the location containing the entity.
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// Gets or sets the model type of the entity.
        /// </summary>
        public EntityModelType ModelType { get; set; }
    }
}
