/*
 * Abstract root of rule triggers, holding a trigger type and a changed field id.
 */
namespace Lanvetix.Models.Rules.Triggers
{
    public abstract class BaseRuleTrigger
    {
        public RuleTriggerType TriggerType { get; set; }
        public string ChangedFieldId { get; set; }
    }
}
