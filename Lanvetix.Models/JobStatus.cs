namespace Lanvetix.Models
{
    using System;

    /// <summary>
    /// Represents the status of a running job.
    /// </summary>
    public class JobStatus
    {
        /// <summary>
        /// Gets or sets the error information.
        /// </summary>
        public object ErrorData { get; set; }

        /// <summary>
        /// Gets or sets the expiration date time.
        /// </summary>
        public DateTime ExpirationDateTime { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the job data.
        /// </summary>
        public object JobData { get; set; }

        /// <summary>
        /// Gets or sets the percent complete.
        /// </summary>
        public int PercentComplete { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public string Status { get; set; }
    }
}
