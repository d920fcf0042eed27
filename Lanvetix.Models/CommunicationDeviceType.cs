namespace Lanvetix.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a communication device type (email address or phone number).
    /// </summary>
    public class CommunicationDeviceType
    {
        /// <summary>
        /// Gets or sets the name of this communication device type.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a description of this communication device type.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the expected value format for this communication device type.
        /// </summary>
        public string ValueFormat { get; set; }

        /// <summary>
        /// Gets or sets a list of communication mediums supported by this device type.
        /// </summary>
        public List<CommunicationMedium> SupportedMediums { get; set; }
    }
}
