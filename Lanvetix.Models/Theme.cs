/*
 * Holds a light and a dark color set plus a dark-mode flag.
 */
namespace Lanvetix.Models
{
    public class Theme
    {
        public bool IsDark { get; set; }

        public ThemeColors Light { get; set; }

        public ThemeColors Dark { get; set; }
    }
}
