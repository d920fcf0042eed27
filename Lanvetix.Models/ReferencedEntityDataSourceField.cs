/*
 * Extends EntityDataSourceField with one string holding a referenced entity's id.
 */
namespace Lanvetix.Models
{
    public class ReferencedEntityDataSourceField : EntityDataSourceField
    {
        public string ReferencedEntityId { get; set; }
    }
}
