using System;

namespace Lanvetix.Models
{
    /// <summary>
    /// Action stores a SimulationActions value as an int.
    /// </summary>
    public class SimulationStepSchedule : Schedule
    {
        public int Action { get; set; }
        public string ActionDetail { get; set; }
        public string EntityId { get; set; }
    }
    
}
