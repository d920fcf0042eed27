/*
 * Declares the enum CompareToType; it defines no named values.
 */
namespace Lanvetix.Models.Rules
{
    public enum CompareToType
    {
    }
}
