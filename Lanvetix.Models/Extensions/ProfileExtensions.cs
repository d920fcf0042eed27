/*
 * Resolves a profile's permission for a report, dashboard or entity model. The first explicit
 * entry whose ObjectId matches is used; otherwise the profile's default for that kind of object
 * applies.
 */
namespace Lanvetix.Models.Extensions
{
    public static class ProfileExtensions
    {
        public static Permission GetReportPermission(this Profile profile, string reportId)
        {
            var permission = profile.ReportPermissions.FirstOrDefault(x => x.ObjectId == reportId);
            // Duplicate entries for one id are not merged; only the first in list order counts.
            return permission?.Permission ?? profile.DefaultReportPermission;
        }

        public static Permission GetDashboardPermission(this Profile profile, string dashboardId)
        {
            var permission = profile.DashboardPermissions.FirstOrDefault(x => x.ObjectId == dashboardId);
            return permission?.Permission ?? profile.DefaultDashboardPermission;
        }

        public static Permission GetEntityModelPermission(this Profile profile, string entityModelId)
        {
            var permission = profile.EntityModelPermissions.FirstOrDefault(x => x.ObjectId == entityModelId);
            return permission?.Permission ?? profile.DefaultEntityModelPermission;
        }
    }
}
