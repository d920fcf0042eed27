/*
 * Trigger holding an int ItemCount with its ComparisonType, a transition type, an entity model id,
 * object and group id lists, and a location field id.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Rules.Triggers
{
    public class LocationCountRuleTrigger : BaseRuleTrigger
    {
        public ValueTransitionType TransitionType { get; set; }
        public string EntityModelId { get; set; }
        public List<string> ObjectIds { get; set; }
        public List<string> GroupIds { get; set; }
        public ComparisonType ComparisonType { get; set; }
        public int ItemCount { get; set; }
        public string LocationFieldId { get; set; }
    }
}
