namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a lanvetix customer.
    /// </summary>
    public class Customer : BaseModel
    {
        /// <summary>
        /// Gets or sets the list of communication devices.
        /// </summary>
        [ValidateObject]
        public List<CommunicationDevice> CommunicationDevices { get; set; }

        /// <summary>
        /// Gets or sets the app version information.
        /// </summary>
        public CustomerAppVersion AppVersion { get; set; }

        /// <summary>
        /// Gets or sets the company code.
        /// </summary>
        public string CompanyCode { get; set; }

        /// <summary>
        /// Gets or sets the customer's industry id.
        /// </summary>
        [Required]
        public string IndustryId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Customer"/> has been deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the customer's theme.
        /// </summary>
        public Theme Theme { get; set; }
    }
}
