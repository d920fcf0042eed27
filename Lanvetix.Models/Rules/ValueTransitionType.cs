/*
 * Declares the enum ValueTransitionType; it defines no named values.
 */
namespace Lanvetix.Models.Rules
{
    public enum ValueTransitionType
    {
    }
}
