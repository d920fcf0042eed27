/*
 * Turns a simulation step into an active schedule that runs on specific days. The action is stored
 * as its enum number and the step value as detail text, and UTC is the fallback time zone.
 */
using System;

namespace Lanvetix.Models.Extensions
{
    public static class SimulationExtensions
    {
        public static Schedule GetSchedule(this SimulationStep simulationStep, string timeZone)
        {
            // ActionValue is cast to string, so any non-string value throws InvalidCastException
            // here.
            return new SimulationStepSchedule
            {
                Id = simulationStep.Id,
                Action = (int)simulationStep.Action,
                ActionDetail = (string)simulationStep.ActionValue,
                Days = simulationStep.ExecutionDays,
                EntityId = simulationStep.EntityId,
                IsActive = true,
                ScheduleFrequency = ScheduleFrequency.SpecificDays,
                StartDateTime = simulationStep.ExecutionTime,
                TimeZone = timeZone ?? TimeZoneInfo.Utc.Id
            };
        }
    }
}
