/*
 * Action giving a location entity model, location and state field ids, a state id, and an
 * entity-field-update flag.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public class UpdateRoomStateAction : BaseRuleAction
    {
        public bool IsEntityFieldUpdated { get; set; }
        public string LocationEntityModelId { get; set; }
        public string LocationFieldId { get; set; }
        public string StateFieldId { get; set; }
        public string StateId { get; set; }
    }
}
