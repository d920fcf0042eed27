/*
 * Par level status: unknown, in range, above or below range, or not applicable.
 */
namespace Lanvetix.Models
{
    public enum ParLevelStatus
    {
        Unknown,
        InRange,
        AboveRange,
        BelowRange,
        NotApplicable
    }
}
