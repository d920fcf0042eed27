/*
 * Holds rounding completion records and a per-completer summary of counts and accumulated
 * durations.
 */
namespace Lanvetix.Models.History
{
    public class RoundingHistory
    {
        public string ObjectId { get; set; }
        public string ObjectType { get; set; }
        public string CompletedBy { get; set; }
        public string CompletedByType { get; set; }
        public DateTime Completed { get; set; }
        public DateTime Due { get; set; }
        public DateTime? LastRounded { get; set; }
        public string LocationId { get; set; }

        /// <summary>
        /// Completing exactly at the due time counts as on time. DateTime comparison ignores Kind,
        /// so Completed and Due must be in the same time basis.
        /// </summary>
        public bool WasOnTime => Completed <= Due;
    }

    public class RoundingSummary
    {
        public string CompletedById { get; set; }
        public int TotalCompleted { get; set; }
        public int TotalCompletedOnTime { get; set; }
        public TimeSpan TotalTimePastDue { get; set; }
        public TimeSpan TotalTimeBetweenRounds { get; set; }
    }
}
