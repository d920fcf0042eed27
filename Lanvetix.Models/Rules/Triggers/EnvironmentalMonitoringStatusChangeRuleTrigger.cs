/*
 * Trigger with an optional required time span and a status comparison type.
 */
using System;

namespace Lanvetix.Models.Rules.Triggers
{
    public class EnvironmentalMonitoringStatusChangeRuleTrigger : BaseRuleTrigger
    {
        public TimeSpan? TimeRequired { get; set; }
        public ComparisonType StatusComparison { get; set; }
    }
}
