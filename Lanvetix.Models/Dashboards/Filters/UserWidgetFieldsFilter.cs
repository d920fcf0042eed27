/*
 * Widget filter listing the entity display fields a widget shows.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetFieldsFilter
    {
        public List<EntityDisplayField> Fields { get; set; }
    }
}
