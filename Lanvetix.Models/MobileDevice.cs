namespace Lanvetix.Models
{
    /// <summary>
    /// Represents a Mobile Device.
    /// </summary>
    public class MobileDevice
    {
        /// <summary>
        /// Gets or sets the type of platform.
        /// </summary>
        public MobileDevicePlatform PlatformType { get; set; }

        /// <summary>
        /// Gets or sets the uniquely identifiable device id.
        /// </summary>
        public string DeviceId { get; set; }
    }
}
