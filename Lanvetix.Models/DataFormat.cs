/*
 * File formats for data output: Csv as zero, then Excel and Pdf.
 */
namespace Lanvetix.Models
{
    public enum DataFormat
    {
        Csv,
        Excel,
        Pdf
    }
}
