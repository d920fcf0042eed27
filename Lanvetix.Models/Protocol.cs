/*
 * Contact protocols with explicit numbers, from Email 0 through 3.
 */
namespace Lanvetix.Models
{
    public enum Protocol
    {
        Email=0,
        Text=1,
        Call=2,
        Vocera = 3
    }
}
