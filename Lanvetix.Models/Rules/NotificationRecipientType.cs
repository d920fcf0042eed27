/*
 * Declares the enum NotificationRecipientType; it defines no named values.
 */
namespace Lanvetix.Models.Rules
{
    public enum NotificationRecipientType
    {
    }
}
