/*
 * Enum of three rule condition kinds, implicitly numbered 0, 1, 2.
 */
namespace Lanvetix.Models.Rules
{
    public enum RuleConditionType
    {
        TransitionCondition,
        LookUpCondition,
        ExtendedTransitionCondition
    }
}
