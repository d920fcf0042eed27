/*
 * Named color slots for a theme, each a plain string with no format check; the same class serves
 * both Theme.Light and Theme.Dark.
 */
namespace Lanvetix.Models
{
    public class ThemeColors
    {
        public string Accent { get; set; }
        public string Anchor { get; set; }
        public string NotificationBellBadge { get; set; }
        public string Error { get; set; }
        public string Info { get; set; }
        public string Primary { get; set; }
        public string Secondary { get; set; }
        public string Success { get; set; }
        public string Warning { get; set; }
        public string ToastedError { get; set; }
        public string TrashIcon { get; set; }
    }
}
