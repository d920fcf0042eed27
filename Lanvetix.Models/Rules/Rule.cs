/*
 * Trigger-based rule: BaseRule plus a required subject, a required list of triggers, and a logic
 * operation applied to those triggers.
 */
using Lanvetix.Models.Attributes;
using Lanvetix.Models.Rules.Triggers;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Rules
{
    public class Rule : BaseRule
    {
        [Required]
        public RuleSubject Subject { get; set; }

        [RequiredList]
        public List<BaseRuleTrigger> Triggers { get; set; }

        public LogicOperation TriggersLogicOperation { get; set; }
    }
}
