/*
 * Report record on top of BaseModel with an owner id, type, schedule and modified time, plus
 * filter values grouped under string keys as lists.
 */
using System;
using System.Collections.Generic;

namespace Lanvetix.Models.Reports
{
    public class Report : BaseModel
    {
        public string UserId { get; set; }
        public ReportType Type { get; set; }
        public ReportSchedule Schedule { get; set; }
        public Dictionary<string, List<string>> FilterFieldValues { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
