/*
 * Carries only the inherited id and action type; the subtype itself marks it.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public class CheckoutAction : BaseRuleAction
    {
    }
}
