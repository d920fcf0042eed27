/*
 * Action holding two field ids: a location field and an assigned-room field.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public class UpdateAssignedRoomAction : BaseRuleAction
    {
        public string LocationFieldId { get; set; }
        public string AssignedRoomFieldId { get; set; }
    }
}
