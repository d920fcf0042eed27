/*
 * Declares the enum DeadLetterMessageType; it defines no named values.
 */
namespace Lanvetix.Models.Bus.Messages.DeadLetter
{
    public enum DeadLetterMessageType
    {
    }
}
