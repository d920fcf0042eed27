using System.Collections.Generic;

namespace Lanvetix.Models.Dashboards
{
    // includes metadata about a widget (like its type, data, and filters
    public class WidgetState
    {
        // the id of the widget
        public string WidgetId { get; set; }

        // what type of widget it is
        public WidgetType WidgetType { get; set; }

        // general settings for the widget to influence how the data is displayed (fieldTypeMappings, mapProperties, showLegend, showLabels, layout, style, axes, margin, legend, domain, xAxis, yAxis)
        public string WidgetTitle { get; set; }
        /// <summary>
        /// Values are lists of strings, so numbers and flags must be written as text.
        /// </summary>
        public Dictionary<string, List<string>> WidgetSettings { get; set; }
        public Dictionary<string, List<string>> FilterFieldValues { get; set; }
    }
}
