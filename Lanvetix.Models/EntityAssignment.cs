namespace Lanvetix.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents an entity and a list of ids and names to assign to the entity.
    /// </summary>
    public class EntityAssignment
    {
        /// <summary>
        /// Gets or sets the entity id.
        /// </summary>
        public string EntityId { get; set; }

        /// <summary>
        /// Gets or sets the assignments.
        /// </summary>
        public List<IdName> Assignments { get; set; }
    }
}
