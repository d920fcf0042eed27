/*
 * Trigger with location and group id lists, an optional required time, a transition type, and an
 * additional field compared to an object value; it repeats LocationMovementRuleTrigger's four
 * members instead of inheriting them.
 */
using System;
using System.Collections.Generic;

namespace Lanvetix.Models.Rules.Triggers
{
    public class ConditionalLocationMovementRuleTrigger : BaseRuleTrigger
    {
        public List<string> LocationIds { get; set; }
        public List<string> LocationGroupIds { get; set; }
        public TimeSpan? TimeRequired { get; set; }
        public ValueTransitionType TransitionType { get; set; }
        public string AdditionalFieldId { get; set; }
        public ComparisonType ComparisonType { get; set; }
        public object AdditionalFieldValue { get; set; }
    }
}
