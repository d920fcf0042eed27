/*
 * Scheduling enums: whether to schedule or unschedule, how often a schedule repeats, which kind of
 * job runs, and which action a simulation step performs.
 */
using System.Dynamic;

namespace Lanvetix.Models
{
    public enum ScheduleChangeType
    {
        Schedule,
        Unschedule
    }

    public enum ScheduleFrequency
    {
        Daily,
        Weekly,
        Monthly,
        SpecificDays
    }

    public enum ScheduledJobType
    {
        ComplianceCheck,
        ImportData,
        ParLevelRecount,
        ParLevelRecountFull,
        Report,
        Simulation
    }

    /// <summary>
    /// GetSchedule casts these values to int, so reordering the members changes the stored action
    /// numbers.
    /// </summary>
    public enum SimulationActions
    {
        None,
        Move,
        TemperatureC,
        TemperatureF,
        ButtonPress,
        LowBattery,
        EnterXY,
        Heartbeat,
        Humidity,
        ProbeStatus,
        NotResponding,
        DoorStatus,
    }
}
