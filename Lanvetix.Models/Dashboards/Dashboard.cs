/*
 * Dashboard record whose Id, Name and SystemMapDashboardId are checked as required by validation,
 * while UserId, Type and Layout are not checked.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Dashboards
{
    public class Dashboard
    {
        [Required]
        public string Id { get; set; }

        [Required]
        public string Name { get; set; }

        public string UserId { get; set; }

        [Required]
        public string SystemMapDashboardId { get; set; }

        public DashboardType Type { get; set; }
        public DashboardLayout Layout { get; set; }
    }
}
