using System;
using System.Collections.Generic;

namespace Lanvetix.Models.Dashboards
{
    // represents the widgets on a dashboard
    public class DashboardLayout
    {
        public DashboardLayoutType Type { get; set; }
        public List<DashboardLayoutSlot> Slots { get; set; }
    }
}
