/*
 * Mobile platforms with explicit numbers. Amazon is 3, though it is listed before Apple, which is
 * 1.
 */
namespace Lanvetix.Models
{
    public enum MobileDevicePlatform
    {
        Unknown,
        Amazon=3,
        Apple=1,
        Android=2,
        WindowsPhone=4
    }
}
