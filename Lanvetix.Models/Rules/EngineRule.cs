/*
 * BaseRule variant scoped to a customer and driven by a required RuleFilter instead of triggers.
 */
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Rules
{
    public class EngineRule : BaseRule
    {
        public string CustomerId { get; set; }

        [Required]
        public RuleFilter Filter { get; set; }
    }
}
