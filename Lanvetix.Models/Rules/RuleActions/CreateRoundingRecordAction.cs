/*
 * Action naming an entity model plus lists of entity ids and group ids for rounding records.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Rules.RuleActions
{
    public class CreateRoundingRecordAction : BaseRuleAction
    {
        public string EntityModelId { get; set; }
        public List<string> EntityIds { get; set; }
        public List<string> GroupIds { get; set; }
    }
}
