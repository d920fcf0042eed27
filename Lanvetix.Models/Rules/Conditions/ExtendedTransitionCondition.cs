/*
 * Adds no members; it carries exactly TransitionCondition's data under a distinct type.
 */
namespace Lanvetix.Models.Rules.Conditions
{
    public class ExtendedTransitionCondition : TransitionCondition
    {
    }
}
