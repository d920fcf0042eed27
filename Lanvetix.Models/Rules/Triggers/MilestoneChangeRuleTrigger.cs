/*
 * Trigger naming a milestone id, with an optional required time and a transition type.
 */
using System;

namespace Lanvetix.Models.Rules.Triggers
{
    public class MilestoneChangeRuleTrigger : BaseRuleTrigger
    {
        public string MilestoneId { get; set; }
        public TimeSpan? TimeRequired { get; set; }
        public ValueTransitionType TransitionType { get; set; }
    }
}
