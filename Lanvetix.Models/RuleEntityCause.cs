/*
 * NotificationCause subtype naming a rule and an entity, with the entity's location id and that
 * location's hierarchy id.
 */
using Newtonsoft.Json;

namespace Lanvetix.Models
{
    public class RuleEntityCause : NotificationCause
    {
        public string RuleId { get; set; }
        public string EntityId { get; set; }
        public string EntityName { get; set; }
        public string LocationHierarchyIdOfEntityLocation { get; set; }
        public string EntityLocationId { get; set; }
    }

}
