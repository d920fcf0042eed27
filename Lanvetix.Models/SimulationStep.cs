using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    /// <summary>
    /// A single action performed within a Simulation
    /// </summary>
    public class SimulationStep
    {
        /// <summary>
        /// The ID of this action
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Id of the EntityModel for this action
        /// </summary>
        [Required]
        public string EntityModelId { get; set; }

        /// <summary>
        /// Id of the entity to which this action is performed 
        /// </summary>
        [Required]
        public string EntityId { get; set; }

        /// <summary>
        /// Action to be performed on the Entity
        /// </summary>
        public SimulationActions Action { get; set; }

        /// <summary>
        /// Value to be set for the Entity specified by the Entity Model Id and Entity Location Id 
        /// </summary>
        public object ActionValue { get; set; }

        /// <summary>
        /// Time zone for execution time depends on the Customer's timezone
        /// </summary>
        public DateTime ExecutionTime { get; set; }

        /// <summary>
        /// Days of week on which this simulation will happen
        /// </summary>
        public DaysOfWeekFlags ExecutionDays { get; set; }
    }
}
