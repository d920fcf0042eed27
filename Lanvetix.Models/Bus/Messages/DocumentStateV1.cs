/*
 * Declares the enum DocumentStateV1; it defines no named values.
 */
namespace Lanvetix.Models.Bus.Messages
{
    public enum DocumentStateV1
    {
    }
}
