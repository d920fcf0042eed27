/*
 * Schedule subtype adding day flags, an entity id, an action stored as int, and an action detail
 * string.
 */
namespace Lanvetix.Models
{
    public class SimulationStepSchedule : Schedule
    {
        public DaysOfWeekFlags Days { get; set; }
        public string EntityId { get; set; }
        public int Action { get; set; }
        public string ActionDetail { get; set; }

    }
}
