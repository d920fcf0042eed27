/*
 * Declares the enum NotificationProtocol; it defines no named values.
 */
namespace Lanvetix.Models.Bus.Messages
{
    public enum NotificationProtocol
    {
    }
}
