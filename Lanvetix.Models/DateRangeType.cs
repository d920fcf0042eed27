/*
 * Preset date ranges. The hour-based presets come after Custom, so Last4Hours has the value 5.
 */
namespace Lanvetix.Models
{
    public enum DateRangeType
    {
        Today,
        Yesterday,
        Last7Days,
        Last30Days,
        Custom,
        Last4Hours,
        Last8Hours,
        Last12Hours,
        Last16Hours,
        Last24Hours,
        Last48Hours
    }
}
