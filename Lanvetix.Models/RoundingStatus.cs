/*
 * Rounding state, from None through Rounded and needed to past due.
 */
namespace Lanvetix.Models
{
    public enum RoundingStatus
    {
        None,
        Rounded,
        RoundingNeeded,
        RoundingPastDue
    }
}
