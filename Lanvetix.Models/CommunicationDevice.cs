namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a communication device that contains a list of mediums this device should be used for.
    /// </summary>
    public class CommunicationDevice
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the type of device.
        /// </summary>
        [Required]
        public IdName DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the value of this communication device (phone number, email address, etc.).
        /// </summary>
        [Required]
        public string DeviceValue { get; set; }

        /// <summary>
        /// Gets or sets a list of mediums that should be used to communicate with this device.
        /// </summary>
        [RequiredList]
        public List<CommunicationMedium> MediumsToUse { get; set; }
    }
}
