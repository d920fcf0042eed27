/*
 * Abstract base for rule types that adds a description, a hierarchy scope, active time windows,
 * actions, and deleted, enabled and workflow flags to BaseModel, with attributes marking the
 * required members.
 */
using Lanvetix.Models.Attributes;
using Lanvetix.Models.Rules.RuleActions;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Rules
{
    /// <summary>
    /// Common settings shared by all rules
    /// </summary>
    public abstract class BaseRule : BaseModel
    {
        /// <summary>
        /// Data-annotation validation rejects descriptions longer than 250 characters.
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        [Required]
        public string LocationHierarchyId { get; set; }

        public bool IsDeleted { get; set; }

        public List<Interval> ActiveIntervals { get; set; }

        [RequiredList]
        public List<BaseRuleAction> Actions { get; set; }

        public bool IsWorkflowRule { get; set; }

        public bool IsEnabled { get; set; }

        public string TimeZoneId { get; set; }
    }
}
