/*
 * Customer app versions V1 and V2, with Any as the zero value.
 */
namespace Lanvetix.Models
{
    public enum CustomerAppVersion
    {
        Any,
        V1,
        V2
    }
}
