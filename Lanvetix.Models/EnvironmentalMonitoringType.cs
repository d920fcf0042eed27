/*
 * Enums for environmental monitoring: the measured quantity, a range status with acknowledged and
 * excursion variants, and a field's role.
 */
namespace Lanvetix.Models
{
    public enum EnvironmentalMonitoringType
    {
        /// <summary>
        /// None is -1, so Temperature is the default zero value.
        /// </summary>
        None = -1,
        Temperature = 0,
        Humidity = 1,
        AirPressure = 2,
        CO2 = 3
    }

    public enum EnvironmentalMonitoringStatusType
    {
        InRange,
        AboveRange,
        BelowRange,
        AboveRangeAcknowledged,
        BelowRangeAcknowledged,
        AboveRangeInExcursion,
        BelowRangeInExcursion
    }

    public enum EnvironmentalMonitoringFieldType
    {
        DataValue,
        Minimum,
        Maximum,
        Status
    }
}
