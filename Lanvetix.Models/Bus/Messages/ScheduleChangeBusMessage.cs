/*
 * Bus message to schedule or unschedule one item's jobs. It carries the job type, its schedules
 * and free-form job data keyed by name.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Bus.Messages
{
    public class ScheduleChangeBusMessage : IBusMessage
    {
        public string CustomerId { get; set; }
        public Dictionary<string, object> JobData { get; set; }
        public ScheduledJobType ScheduleJobType { get; set; }
        public string ScheduledItemId { get; set; }
        public List<Schedule> Schedules { get; set; }
        public ScheduleChangeType ScheduleChangeType { get; set; }
    }
}
