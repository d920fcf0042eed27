/*
 * Declares the enum DisplayFieldType; it defines no named values.
 */
namespace Lanvetix.Models.Constants
{
    public enum DisplayFieldType
    {
    }
}
