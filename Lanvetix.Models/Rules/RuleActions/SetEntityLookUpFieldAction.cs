/*
 * Extends SetFieldValueAction with a lookup filter and field, comparison settings against a static
 * object value, a change field with its transition, and an optional descriptor.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public class SetEntityLookUpFieldAction : SetFieldValueAction
    {
        public LookUpFilter Filter { get; set; }
        public string LookUpFieldId { get; set; }
        public ComparisonType LookUpComparisonType { get; set; }
        public CompareToType LookUpCompareToType { get; set; }
        public object LookUpStaticValue { get; set; }
        public string ChangeFieldId { get; set; }
        public ValueTransitionType ChangeFieldTransition { get; set; }
        public Descriptor? SetFieldDescriptor { get; set; }
    }
}
