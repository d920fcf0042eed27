/*
 * Action naming an entity model and milestone, location and workflow field ids, and a triggering
 * transition type.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public class UpdateWorkflowMilestoneAction : BaseRuleAction
    {
        public string EntityModelId { get; set; }
        public string MilestoneId { get; set; }
        public string LocationFieldId { get; set; }
        public string WorkflowFieldId { get; set; }
        public ValueTransitionType TriggerTransition { get; set; }
    }
}
