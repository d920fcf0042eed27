/*
 * Trigger pairing a changed field value of any type with an optional time span.
 */
using System;

namespace Lanvetix.Models.Rules.Triggers
{
    public class ItemFieldChangeRuleTrigger : BaseRuleTrigger
    {
        public object ChangedFieldValue { get; set; }
        public TimeSpan? TimeRequired { get; set; }
    }
}
