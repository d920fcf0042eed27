/*
 * Names the kinds of data a value can describe, each tied to a fixed integer, with one alias that
 * shares another member's number.
 */
namespace Lanvetix.Models
{
    /// <summary>
    /// Numbers have gaps, so they are not contiguous; never renumber stored values.
    /// </summary>
    public enum Descriptor
    {
        /// <summary>
        /// Zero is also what an unset Descriptor field holds, so a default value reads as None.
        /// </summary>
        None = 0,
        Map = 1,
        X = 2,
        Y = 3,
        Z = 4,
        Location = 5,
        Audio = 6,
        Icon = 7,
        MapImage = 8,
        Photo = 9,
        User = 10,
        Group = 11,
        UserOrGroup = 12,
        Altitude = 15,
        Elevation = 16,
        GpsLocation = 17,
        MapCoordinate = 18,
        GeoCoordinate = 19,
        Speed = 22,
        Direction = 23,
        Temperature = 24,
        TemperatureMin = 25,
        TemperatureMax = 26,
        Button = 27,
        Battery = 28,
        Heartbeat = 29,
        Ignition = 30,
        Utilization = 31,
        Workflow = 32,
        TemperatureStatus = 33,
        ExternalLink = 34,
        InternalLink = 35,
        Humidity = 36,
        HumidityMin = 37,
        HumidityMax = 38,
        HumidityStatus = 39,
        ProbeStatus = 40,
        NotResponding = 41,
        ExcursionThreshold = 42,
        RoundingFrequency = 43,
        RoundingWarningThreshold = 44,
        LastRounded = 45,
        /// <summary>
        /// An alias equal to 19, so GeoLocation and GeoCoordinate compare equal and ToString on 19
        /// may give either name.
        /// </summary>
        GeoLocation = GeoCoordinate
    }
}
