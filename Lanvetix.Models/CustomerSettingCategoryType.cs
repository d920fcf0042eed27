/*
 * Holds the six customer setting category names as string constants; each has a same-named key
 * group in CustomerSettingKey.
 */
namespace Lanvetix.Models
{
    public class CustomerSettingCategoryType
    {
        public const string ActiveDirectory = "Active Directory";
        public const string Mobile = "Mobile";
        public const string Notifications = "Notifications";
        public const string Localization = "Localization";
        public const string Reporting = "Reporting";
        public const string Support = "Support";
    }
}
