/*
 * Action naming a field to set, plus a change field with its transition and a static object value.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public class SetFieldValueAction : BaseRuleAction
    {
        public string SetFieldId { get; set; }
        public string SetChangeFieldId { get; set; }
        public ValueTransitionType SetChangeFieldTransition { get; set; }
        public object SetStaticValue { get; set; }
    }
}
