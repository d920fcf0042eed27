/*
 * RuleSubject extended with a source entity id, a flag for populating it, and changed field ids.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Rules
{
    public class LookUpFilter : RuleSubject
    {
        public string SourceEntityId { get; set; }
        public bool DoPopulateSourceEntityId { get; set; }
        public List<string> ChangedFieldIds { get; set; }
    }
}
