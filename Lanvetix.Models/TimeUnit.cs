/*
 * Time units from Seconds, the zero value, up to Days.
 */
namespace Lanvetix.Models
{
    public enum TimeUnit
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
