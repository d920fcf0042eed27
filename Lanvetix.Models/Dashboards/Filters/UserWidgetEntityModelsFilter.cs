/*
 * Widget filter narrowing data to entities of the listed model ids.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Dashboards.Filters
{
    public class UserWidgetEntityModelsFilter
    {
        public List<string> EntityModelIds { get; set; }
    }
}
