/*
 * Widget filter envelope: an id, its kind and an untyped filter payload.
 */
using System;

namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetFilter
    {
        public string Id { get; set; }
        public WidgetFilter Type { get; set; }
        public object Filter { get; set; }
    }
}
