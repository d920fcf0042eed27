/*
 * Widget filter narrowing data to several groups by their ids.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetGroupsFilter
    {
        public List<string> GroupIds { get; set; }
    }
}
