/*
 * NotificationCause subtype recording a rule id together with a par level's id and name.
 */
using Newtonsoft.Json;

namespace Lanvetix.Models
{
    public class RuleParLevelCause : NotificationCause
    {
        public string RuleId { get; set; }
        public string ParLevelId { get; set; }
        public string ParLevelName { get; set; }

    }
}
