/*
 * Lists entity model kinds numbered implicitly from zero, None being 0 and EditReadOnly 13, so
 * inserting a member shifts every later value.
 */
namespace Lanvetix.Models
{
    public enum EntityModelType
    {
        None,
        Location,
        Map,
        Tag,
        People,
        Things,
        System,
        EnvironmentalMonitoring,
        Unit,
        Room,
        Site,
        SearchArea,
        Editable,
        EditReadOnly
    }
}
