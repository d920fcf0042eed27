using Lanvetix.Models.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    /// <summary>
    /// Simulation for initiating actions on an entity
    /// </summary>
    public class Simulation : BaseModel
    {
        /// <summary>
        /// Description of the Simulation
        /// </summary>
        [StringLength(250)]
        public string Description { get; set; }

        /// <summary>
        /// When false, this Simulation's will NOT run
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Simple flag for soft deletion
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Steps in this Simulation
        /// </summary>
        [ValidateObject]
        public List<SimulationStep> Steps { get; set; }

        /// <summary>
        /// TimezoneId for the Simulation -- sims will run at times based on the Customer Timezone
        /// </summary>
        public string TimeZone { get; set; }
    }
}
