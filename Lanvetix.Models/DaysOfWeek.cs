/*
 * Two day enums. DaysOfWeek picks one day or a group such as Weekdays, with Always as zero.
 * DaysOfWeekFlags combines days as bits, so Monday | Friday = 34.
 */
using System;

namespace Lanvetix.Models
{
    public enum DaysOfWeek
    {
        Always,
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Weekdays,
        Weekends
    }

    [Flags]
    public enum DaysOfWeekFlags
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }
}
