/*
 * Selects what a rule applies to by object type, object ids, entity model ids, group ids and
 * location hierarchy.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Rules
{
    public class RuleSubject
    {
        public string ObjectType { get; set; }
        public List<string> ObjectIds { get; set; }
        public List<string> EntityModelIds { get; set; }
        public List<string> GroupIds { get; set; }
        public string LocationHierarchyId { get; set; }
    }
}
