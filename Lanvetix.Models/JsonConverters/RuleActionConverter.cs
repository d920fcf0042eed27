/*
 * Newtonsoft.Json converter for polymorphic rule actions. When the declared type is exactly
 * BaseRuleAction, it buffers the JSON object, reads its ActionType property and deserializes the
 * same object again as the matching concrete action class. Ten enum values are mapped, each to its
 * own class. Writing is disabled through CanWrite, so serialization falls back to the serializer's
 * default handling.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanvetix.Models.JsonConverters
{
    public class RuleActionConverter : JsonConverter
    {
        /// <summary>
        /// Matching the exact type means the inner Deserialize calls for concrete classes do not
        /// re-enter this converter.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Rules.RuleActions.BaseRuleAction);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            // The property name is matched case-insensitively, but Enum.Parse here is
            // case-sensitive on the value. A missing property passes null and throws
            // ArgumentNullException, and an unknown name throws ArgumentException. A numeric
            // string is accepted even if it matches no declared member.
            var ruleActionType = (Rules.RuleActionType)Enum.Parse(typeof(Rules.RuleActionType), jObject.GetValue("ActionType", StringComparison.OrdinalIgnoreCase)?.Value<string>());
            switch (ruleActionType)
            {
                case Rules.RuleActionType.CheckOut:
                    // A fresh reader over the already-loaded object lets the serializer populate
                    // the concrete type, because the original reader has been consumed.
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.CheckoutAction));
                case Rules.RuleActionType.CreateNotification:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.CreateNotificationAction));
                case Rules.RuleActionType.CreateRoundingRecord:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.CreateRoundingRecordAction));
                case Rules.RuleActionType.DismissNotification:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.DismissNotificationsAction));
                case Rules.RuleActionType.SendExternalMessage:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.SendExternalMessageAction));
                case Rules.RuleActionType.SetEntityLookUpField:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.SetEntityLookUpFieldAction));
                case Rules.RuleActionType.SetFieldValue:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.SetFieldValueAction));
                case Rules.RuleActionType.UpdateAssignedRoom:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.UpdateAssignedRoomAction));
                case Rules.RuleActionType.UpdateRoomState:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.UpdateRoomStateAction));
                case Rules.RuleActionType.UpdateMilestone:
                    return serializer.Deserialize(jObject.CreateReader(), typeof(Rules.RuleActions.UpdateWorkflowMilestoneAction));
                // Reached for a parsed value that has no case, such as a numeric string outside
                // the handled members. A new RuleActionType member needs its own case here to be
                // readable.
                default:
                    throw new Exception($"Unknown rule action type value {ruleActionType}");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning false makes the serializer skip WriteJson, so the throwing method is never
        /// called during serialization.
        /// </summary>
        public override bool CanWrite => false;
    }
}
