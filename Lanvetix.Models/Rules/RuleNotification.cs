/*
 * Links a rule id, an object id and an action id to a notification id.
 */
namespace Lanvetix.Models.Rules
{
    public class RuleNotification
    {
        public string RuleId { get; set; }
        public string ObjectId { get; set; }
        public string ActionId { get; set; }
        public string NotificationId { get; set; }
    }
}
