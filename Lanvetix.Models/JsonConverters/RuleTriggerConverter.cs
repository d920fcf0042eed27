/*
 * Newtonsoft.Json converter that chooses the concrete rule trigger class when a BaseRuleTrigger is
 * read. It buffers the JSON object, parses its TriggerType property and deserializes the object
 * again as the mapped class. Several enum values share a class: both environmental values map to
 * one, and all three par level values map to another. Writing is disabled, so serialization uses
 * the serializer's default handling.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Lanvetix.Models.JsonConverters
{
    public class RuleTriggerConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Only the exact base type is claimed, so deserializing a concrete trigger class does
            // not recurse into this converter.
            return objectType == typeof(Rules.Triggers.BaseRuleTrigger);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            // Like the other rule converters, the property name is found case-insensitively, while
            // Enum.Parse requires the exact member name or a number. A missing TriggerType throws
            // an ArgumentNullException.
            var ruleTriggerType = (Rules.RuleTriggerType)Enum.Parse(typeof(Rules.RuleTriggerType), jObject.GetValue("TriggerType", StringComparison.OrdinalIgnoreCase)?.Value<string>());
            switch (ruleTriggerType)
            {
                case Rules.RuleTriggerType.ButtonPress:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Triggers.ButtonPressRuleTrigger));
                case Rules.RuleTriggerType.ConditionalLocationMovement:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Triggers.ConditionalLocationMovementRuleTrigger));
                case Rules.RuleTriggerType.EnvironmentalMonitoringOutOfRange:
                case Rules.RuleTriggerType.EnvironmentalMonitoringInRange:
                    // Both environmental values produce the same class; the converter keeps no
                    // record of which value selected it.
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Triggers.EnvironmentalMonitoringStatusChangeRuleTrigger));
                case Rules.RuleTriggerType.ItemFieldChange:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Triggers.ItemFieldChangeRuleTrigger));
                case Rules.RuleTriggerType.LocationCount:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Triggers.LocationCountRuleTrigger));
                case Rules.RuleTriggerType.LocationMovement:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Triggers.LocationMovementRuleTrigger));
                case Rules.RuleTriggerType.ParLevelInRange:
                case Rules.RuleTriggerType.ParLevelAboveRange:
                case Rules.RuleTriggerType.ParLevelBelowRange:
                    // In-range, above-range and below-range all produce one class, so any
                    // distinction must come from what that class reads from the JSON.
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Triggers.ParLevelStatusChangeRuleTrigger));
                case Rules.RuleTriggerType.MilestoneChanged:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.Triggers.MilestoneChangeRuleTrigger));
                default:
                    // Reached by parsed values with no case, including numbers outside the handled
                    // members. A new RuleTriggerType member needs a case here to be readable.
                    throw new Exception($"Unknown rule trigger type value {ruleTriggerType}");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanWrite => false;
    }
}
