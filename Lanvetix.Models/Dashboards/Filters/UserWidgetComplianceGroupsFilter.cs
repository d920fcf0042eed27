/*
 * Widget filter narrowing data to several compliance groups by their ids.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetComplianceGroupsFilter
    {
        public List<string> ComplianceGroupIds { get; set; }
    }
}
