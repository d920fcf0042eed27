namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// The maps of one location hierarchy in the map picker, shown as a collapsible group.
    /// </summary>
    public class MapsGroup : CollapsibleGroup<MapGroupItem>
    {
        public string LocationHierarchyName { get; set; }
    }
}
