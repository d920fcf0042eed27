/*
 * Pairs a lookup filter with a condition tree; both are public fields, not properties.
 */
namespace Lanvetix.Models.Rules
{
    public class RuleFilter
    {
        public LookUpFilter LookUpFilter;
        public FilterConditionGroup ConditionGroup;
    }
}
