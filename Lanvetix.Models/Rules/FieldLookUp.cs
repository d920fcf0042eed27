/*
 * Lookup description: a LookUpFilter and field id, plus comparison settings against a static
 * object value or another field, and a transition type.
 */
namespace Lanvetix.Models.Rules
{
    public class FieldLookUp
    {
        public LookUpFilter LookUp { get; set; }
        public string LookUpFieldId { get; set; }
        public CompareToType CompareToType { get; set; }
        public ComparisonType ComparisonType { get; set; }
        public object CompareValue { get; set; }
        public string CompareToFieldId { get; set; }
        public ValueTransitionType Transition { get; set; }
    }
}
