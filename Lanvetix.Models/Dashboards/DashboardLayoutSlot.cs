namespace Lanvetix.Models.Dashboards
{
    // represents a widget slot in a layout (where it lives, and what widget lives in it)
    public class DashboardLayoutSlot
    {
        public DashboardLayoutSlotPosition Position { get; set; }
        public WidgetState WidgetState { get; set; }
    }
}
