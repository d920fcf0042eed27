/*
 * Declares the enum ReportType; it defines no named values.
 */
namespace Lanvetix.Models.Reports
{
    public enum ReportType
    {
    }
}
