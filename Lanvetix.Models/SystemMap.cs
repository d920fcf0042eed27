/*
 * Per-customer map of which dashboards, widgets, data sources, features, entity models and entity
 * fields are included. Most options derive from SystemMapOption, which adds an IsIncluded flag to
 * BaseModel; dashboard and widget options add a DashboardType, and entity model options nest field
 * options that carry sequence numbers. SystemMapEntityFieldOption stands apart, holding an alias,
 * name, hidden flag and sequence number with no IsIncluded flag.
 */
using Lanvetix.Models.Dashboards;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    public class SystemMap
    {
        public string Id { get; set; }

        [Required]
        public string CustomerId { get; set; }

        [Required]
        public List<SystemMapDashboardOption> Dashboards { get; set; }

        [Required]
        public List<SystemMapWidgetOption> Widgets { get; set; }

        public List<SystemMapOption> DataSources { get; set; }

        public List<SystemMapOption> Features { get; set; }

        public List<SystemMapEntityModelOption> EntityModels { get; set; }
        public List<SystemMapEntityFieldOption> EntityFields { get; set; }

    }

    public class SystemMapDashboardOption : SystemMapOption
    {
        public DashboardType Type { get; set; }
    }

    public class SystemMapEntityFieldOption 
    {
        public string Alias { get; set; }
        
        public string Name { get; set; }

        public bool IsHidden { get; set; }

        public int SequenceNumber { get; set; }
    }

    public class SystemMapEntityModelFieldOption : SystemMapOption
    {
        public int SequenceNumber { get; set; }
    }

    public class SystemMapEntityModelOption : SystemMapOption
    {
        public List<SystemMapEntityModelFieldOption> Fields { get; set; }
    }

    public class SystemMapOption : BaseModel
    {
        public bool IsIncluded { get; set; }
    }

    public class SystemMapWidgetOption : SystemMapOption
    {
        public DashboardType DashboardType { get; set; }

        /// <summary>
        /// Concatenates Id with the enum member's name, so Id "w1" with a member named Main gives
        /// "w1Main"; the same Id under different dashboard types yields distinct keys.
        /// </summary>
        public string CompositeKey => Id + DashboardType.ToString();
    }
}
