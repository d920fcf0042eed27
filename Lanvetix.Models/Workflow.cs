using Lanvetix.Models.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    /// <summary>
    /// Configured Workflow from Settings->Features->Workflows
    /// </summary>
    public class Workflow : BaseModel
    {
        /// <summary>
        /// Description of the Workflow
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Id of the WorkflowType for this Workflow
        /// </summary>
        [Required]
        public string WorkflowTypeId { get; set; }

        /// <summary>
        /// Id of the EntityModel this Workflow applies to
        /// </summary>
        [Required]
        public string EntityModelId { get; set; }

        /// <summary>
        /// The time from start until this Workflow's completion
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Id of the LocationHierarchy this Workflow applies to
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// List of the Milestones that comprise this Workflow
        /// </summary>
        [ValidateObject]
        public List<WorkflowMilestone> Milestones { get; set; }

        /// <summary>
        /// Simple flag for soft deletion
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
