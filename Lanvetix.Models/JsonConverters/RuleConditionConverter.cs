/*
 * Newtonsoft.Json converter that picks the concrete rule condition class when a BaseCondition is
 * read. It buffers the object, parses its ConditionType property as RuleConditionType and
 * deserializes again as TransitionCondition, LookUpCondition or ExtendedTransitionCondition. It
 * only reads; CanWrite is false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanvetix.Models.JsonConverters
{
    public class RuleConditionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Exact-type matching keeps the inner concrete deserialization from looping back into
            // this converter.
            return objectType == typeof(Rules.Conditions.BaseCondition);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            // The property name match ignores case, but the enum value parse does not. A missing
            // ConditionType throws from Enum.Parse, and a value that parses but has no case
            // reaches the default exception.
            var ruleConditionType = (Rules.RuleConditionType)Enum.Parse(typeof(Rules.RuleConditionType), jObject.GetValue("ConditionType", StringComparison.OrdinalIgnoreCase)?.Value<string>());
            switch (ruleConditionType)
            {
                case Rules.RuleConditionType.TransitionCondition:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Conditions.TransitionCondition));
                case Rules.RuleConditionType.LookUpCondition:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Conditions.LookUpCondition));
                case Rules.RuleConditionType.ExtendedTransitionCondition:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Conditions.ExtendedTransitionCondition));
                default:
                    throw new Exception($"Unknown rule condition type value {ruleConditionType}");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanWrite => false;
    }
}
