/*
 * Action describing a notification: message text, view link id, nullable timeout, type id, user
 * dismissal flag, recipients, and a list of RuleFilters for dismissible changes.
 */
using System;
using System.Collections.Generic;

namespace Lanvetix.Models.Rules.RuleActions
{
    public class CreateNotificationAction : BaseRuleAction
    {
        public string Message { get; set; }
        public string ViewLinkId { get; set; }
        public TimeSpan? NotificationTimeout { get; set; }
        public string NotificationTypeId { get; set; }
        public bool IsDismissibleByUsers { get; set; }
        public List<NotificationRecipient> Recipients { get; set; }
        public List<RuleFilter> DismissibleChanges { get; set; }
    }
}
