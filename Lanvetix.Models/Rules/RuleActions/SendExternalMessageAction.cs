/*
 * Action holding a destination endpoint, the message text and an authentication value, all as
 * strings.
 */
namespace Lanvetix.Models.Rules.RuleActions
{
    public class SendExternalMessageAction : BaseRuleAction
    {
        public string DestinationEndpoint { get; set; }
        public string ExternalMessage { get; set; }
        public string AuthenticationValue { get; set; }
    }
}
