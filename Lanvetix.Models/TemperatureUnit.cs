/*
 * Temperature units, with Celsius as the default zero value.
 */
namespace Lanvetix.Models
{
    public enum TemperatureUnit
    {
        Celsius,
        Fahrenheit
    }
}
