/*
 * Widget filter picking Celsius or Fahrenheit for displayed temperatures.
 */
namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetTemperatureUnitFilter
    {
        public TemperatureUnit Unit { get; set; }
    }
}
