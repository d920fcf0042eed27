/*
 * Search criteria: optional created date range, include-deleted flag, name, and a required
 * location hierarchy id.
 */
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    public class SearchRequest
    {
        public DateRange CreatedDateRange { get; set; }
        public bool IncludeDeleted { get; set; }
        [Required]
        public string LocationHierarchyId { get ; set ; }
        public string Name { get; set; }
    }
}
