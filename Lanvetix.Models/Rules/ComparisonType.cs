/*
 * Declares the enum ComparisonType; it defines no named values.
 */
namespace Lanvetix.Models.Rules
{
    public enum ComparisonType
    {
    }
}
