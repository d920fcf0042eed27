/*
 * Abstract root of rule actions, giving each an id and an action type.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public abstract class BaseRuleAction
    {
        public string Id { get; set; }
        public RuleActionType ActionType { get; set; }
    }
}
