/*
 * For each object, device and field, holds the expected data frequency, the time zone, the next
 * time to check for data, and a list of missing data point times.
 */
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.History
{
    public class GuaranteedHistory
    {
        public string Id { get; set; }

        public DateTime NextDataPointCheck { get; set; }

        [Required] public string ObjectId { get; set; }

        [Required] public string DeviceId { get; set; }

        [Required] public string FieldId { get; set; }

        public TimeSpan DataFrequency { get; set; }

        [Required] public string TimeZone { get; set; }

        public List<DateTime> MissingDataPoints { get; set; }
    }
}
