namespace Lanvetix.Models
{
    /// <summary>
    /// Represents settings for the display every interval widget.
    /// </summary>
    public class DisplayEvery
    {
        /// <summary>
        /// Gets or sets the interval.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        public TimeUnit Unit { get; set; }
    }
}
