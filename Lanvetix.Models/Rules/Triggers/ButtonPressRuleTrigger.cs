/*
 * Trigger listing selected buttons, location ids and location group ids, plus a location field id.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Rules.Triggers
{
    public class ButtonPressRuleTrigger : BaseRuleTrigger
    {
        public List<string> SelectedButtons { get; set; }
        public List<string> LocationIds { get; set; }
        public List<string> LocationGroupIds { get; set; }
        public string LocationFieldId { get; set; }
    }
}
