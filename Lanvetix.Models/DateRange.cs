using System;

namespace Lanvetix.Models
{
    /// <summary>
    /// Represents a date range.
    /// </summary>
    public class DateRange
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public DateRangeType Type { get; set; }

        /// <summary>
        /// Gets or sets the start date (Only applicable if <see cref="Type"/> is <see cref="DateRangeType.Custom"/>).
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date (Only applicable if <see cref="Type"/> is <see cref="DateRangeType.Custom"/>).
        /// </summary>
        public DateTime EndDate { get; set; }
    }
}
