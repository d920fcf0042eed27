/*
 * Recursive condition tree: each group holds conditions, nested subgroups and one LogicOperation
 * for its conditions; nesting depth is unbounded here.
 */
using Lanvetix.Models.Rules.Conditions;
using System.Collections.Generic;

namespace Lanvetix.Models.Rules
{
    public class FilterConditionGroup
    {
        public string Id { get; set; }
        public List<BaseCondition> Conditions { get; set; }
        public List<FilterConditionGroup> SubGroups { get; set; }
        public LogicOperation ConditionsLogicOperation { get; set; }
    }
}
