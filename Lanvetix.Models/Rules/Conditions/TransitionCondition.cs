/*
 * Condition on a field's value transition with an optional required duration, a comparison against
 * a static object value or another field, and an optional lookup with an integer required count
 * and its comparison type.
 */
using System;

namespace Lanvetix.Models.Rules.Conditions
{
    public class TransitionCondition : BaseCondition
    {
        public string FieldId { get; set; }
        public ValueTransitionType Transition { get; set; }
        public TimeSpan? TimeRequired { get; set; }
        public ComparisonType ComparisonType { get; set; }
        public CompareToType CompareToType { get; set; }
        public string CompareToFieldId { get; set; }
        public object CompareValue { get; set; }
        public LookUpFilter LookUp { get; set; }
        public string LookUpFieldId { get; set; }
        public ComparisonType RequiredCountComparisonType { get; set; }
        public int RequiredCount { get; set; }
    }
}
