/*
 * Trigger pairing a par level status with an optional required time span.
 */
using System;

namespace Lanvetix.Models.Rules.Triggers
{
    public class ParLevelStatusChangeRuleTrigger : BaseRuleTrigger
    {
        public TimeSpan? TimeRequired { get; set; }
        public ParLevelStatus ParStatus { get; set; }
    }
}
