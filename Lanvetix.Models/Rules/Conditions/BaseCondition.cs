/*
 * Abstract root of rule conditions, giving each an id and a condition type.
 */
namespace Lanvetix.Models.Rules.Conditions
{
    public abstract class BaseCondition
    {
        public string Id { get; set; }
        public RuleConditionType ConditionType { get; set; }
    }
}
