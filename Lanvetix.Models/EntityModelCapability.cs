/*
 * Single capabilities of an entity model, numbered None 0 to CheckInCheckOut 2.
 */
namespace Lanvetix.Models
{
    public enum EntityModelCapability
    {
        None = 0,
        CanDismissNotifications = 1,
        CheckInCheckOut = 2
    }
}
