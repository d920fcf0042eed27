/*
 * Schedule subtype adding a data format and a list of email address strings.
 */
using System.Collections.Generic;

namespace Lanvetix.Models.Reports
{
    public class ReportSchedule : Schedule
    {
        public DataFormat DataFormat { get; set; }
        public List<string> Emails { get; set; }
    }
}
