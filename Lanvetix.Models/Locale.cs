/*
 * Supported locales: English as zero, then French and Spanish.
 */
namespace Lanvetix.Models
{
    public enum Locale
    {
        English,
        French,
        Spanish
    }
}
