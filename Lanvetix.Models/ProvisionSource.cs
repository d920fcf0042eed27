/*
 * Source an item was provisioned from. ActiveDirectory is value 1.
 */
namespace Lanvetix.Models
{
    public enum ProvisionSource
    {
        Lanvetix,
        ActiveDirectory
    }
}
