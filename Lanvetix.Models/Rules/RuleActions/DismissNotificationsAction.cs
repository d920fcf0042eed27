/*
 * Action carrying only a comment string beyond the inherited id and type.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public class DismissNotificationsAction : BaseRuleAction
    {
        public string Comment { get; set; }
    }
}
