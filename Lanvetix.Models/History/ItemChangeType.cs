/*
 * Declares the enum ItemChangeType; it defines no named values.
 */
namespace Lanvetix.Models.History
{
    public enum ItemChangeType
    {
    }
}
