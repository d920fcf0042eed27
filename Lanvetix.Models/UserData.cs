using Lanvetix.Models.Dashboards;
using Lanvetix.Models.Reports;
using System.Collections.Generic;

namespace Lanvetix.Models
{
    /// <summary>
    /// Session payload that combines the user with their customers, dashboards, reports, profile
    /// and theme.
    /// </summary>
    public class UserData
    {
        #region Properties
        /// <summary>
        /// User keeps its own JsonIgnore rules when nested here, so the password hash stays out.
        /// </summary>
        public User User { get; set; }

        /// <summary>
        /// The Customers the user can access
        /// </summary>
        public List<IdName> AssociatedCustomers { get; set; }

        /// <summary>
        /// The Dashboards, and which Widgets within those dashboards, this Profile can access
        /// </summary>
        public Dictionary<DashboardType, List<WidgetType>> AccessibleDashboardTypes { get; set; }

        /// <summary>
        /// The specific Reports the User's Profile can see
        /// </summary>
        public List<Report> AccessibleReports { get; set; }

        /// <summary>
        /// Whether this User should have (or could have) administrative access to the Customer
        /// </summary>
        public bool IsSystemAdmin { get; set; }

        /// <summary>
        /// Whether this User should have (or could have) parent administrative access to the ZF databases
        /// </summary>
        public bool IsZfAdmin { get; set; }

        /// <summary>
        /// The user's profile object given to ZF
        /// </summary>
        public Profile Profile { get; set; }

        /// <summary>
        /// The user's configured theme object given to ZF
        /// </summary>
        public Theme Theme { get; set; }

        #endregion
    }
}
