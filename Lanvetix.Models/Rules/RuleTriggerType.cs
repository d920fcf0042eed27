/*
 * Enum of eleven rule trigger kinds, implicitly numbered 0 to 10, so inserting a member renumbers
 * every member after it.
 */
namespace Lanvetix.Models.Rules
{
    public enum RuleTriggerType
    {
        ButtonPress,
        ConditionalLocationMovement,
        EnvironmentalMonitoringOutOfRange,
        EnvironmentalMonitoringInRange,
        ItemFieldChange,
        LocationCount,
        LocationMovement,
        ParLevelInRange,
        ParLevelAboveRange,
        ParLevelBelowRange,
        MilestoneChanged
    }
}
