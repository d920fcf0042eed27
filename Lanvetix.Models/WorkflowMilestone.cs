using System;

namespace Lanvetix.Models
{
    /// <summary>
    /// The individual milestone that is tracked in a Workflow
    /// </summary>
    public class WorkflowMilestone : BaseModel
    {
        /// <summary>
        /// The hex color for the milestone
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Time from previous milestone to this one
        /// </summary>
        public TimeSpan Duration { get; set; }
    }
}
