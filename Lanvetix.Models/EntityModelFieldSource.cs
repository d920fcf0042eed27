/*
 * Where an entity model field's value comes from, with None as zero.
 */
namespace Lanvetix.Models
{
    public enum EntityModelFieldSource
    {
        None,
        Binary,
        CustomList,
        DataSource,
        EntityModel,
        Manual,
        Utilization
    }
}
