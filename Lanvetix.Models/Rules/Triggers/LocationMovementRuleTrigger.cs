/*
 * Trigger holding location and location group id lists, an optional required time span, and a
 * transition type.
 */
using System;
using System.Collections.Generic;

namespace Lanvetix.Models.Rules.Triggers
{
    public class LocationMovementRuleTrigger : BaseRuleTrigger
    {
        public List<string> LocationIds { get; set; }
        public List<string> LocationGroupIds { get; set; }
        public TimeSpan? TimeRequired { get; set; }
        public ValueTransitionType TransitionType { get; set; }
    }
}
