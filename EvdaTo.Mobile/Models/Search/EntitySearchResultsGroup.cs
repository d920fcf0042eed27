namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// The results of one location hierarchy on the results page, shown as a collapsible group.
    /// </summary>
    public class EntitySearchResultsGroup : CollapsibleGroup<EntitySearchResult>
    {
        public string LocationHierarchy { get; set; }
    }
}
