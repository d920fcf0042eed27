/*
 * Declares the enum DocumentTypeV1; it defines no named values.
 */
namespace Lanvetix.Models.Bus.Messages
{
    public enum DocumentTypeV1
    {
    }
}
