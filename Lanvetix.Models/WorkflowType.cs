using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    /// <summary>
    /// Configured WorkflowType from Settings->Features->WorkflowTypes
    /// </summary>
    public class WorkflowType : BaseModel
    {
        /// <summary>
        /// Description of the WorkflowType
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// Simple flag for soft deletion
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
