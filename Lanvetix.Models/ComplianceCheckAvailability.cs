namespace Lanvetix.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents compliance checks available for a mobile user.
    /// </summary>
    public class ComplianceCheckAvailability
    {
        /// <summary>
        /// Gets or sets a value indicating whether compliance checks are available.
        /// </summary>
        public bool IsComplianceCheckAvailable { get; set; }

        /// <summary>
        /// Gets or sets a list of compliance checks available.
        /// </summary>
        public List<ComplianceCheck> AvailableComplianceChecks { get; set; }

        /// <summary>
        /// Gets or sets the reason for unavailability.
        /// </summary>
        public string ReasonForUnavailability { get; set; }

        /// <summary>
        /// Initializes an instance of the compliance check availability class.
        /// </summary>
        /// <param name="isComplianceCheckAvailable">Indicates whether a compliance check is available.</param>
        /// <param name="reasonForUnavailability">The reason for unavailability.</param>
        /// <param name="availableComplianceChecks">The available compliance check(s).</param>
        public ComplianceCheckAvailability(
            bool isComplianceCheckAvailable,
            string reasonForUnavailability,
            List<ComplianceCheck> availableComplianceChecks = null)
        {
            // Null defaults to a fresh empty list so callers can enumerate
            // AvailableComplianceChecks without a null check; a list passed in is kept as the same
            // instance, not copied.
            this.IsComplianceCheckAvailable = isComplianceCheckAvailable;
            this.ReasonForUnavailability = reasonForUnavailability;
            // Callers adding to this list after construction also change the caller's list when
            // one was supplied.
            this.AvailableComplianceChecks = availableComplianceChecks != null ? availableComplianceChecks : new List<ComplianceCheck>();
        }
    }
}
