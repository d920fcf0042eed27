/*
 * Condition holding a FieldLookUp plus a required count, given as another FieldLookUp or a static
 * int, with its comparison type.
 */
namespace Lanvetix.Models.Rules.Conditions
{
    public class LookUpCondition : BaseCondition
    {
        public FieldLookUp LookUp { get; set; }
        public ComparisonType RequiredCountComparisonType { get; set; }
        public FieldLookUp RequiredLookUpCount { get; set; }
        public int RequiredStaticCount { get; set; }
    }
}
