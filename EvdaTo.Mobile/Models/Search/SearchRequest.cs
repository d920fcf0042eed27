using System.Collections.Generic;
using Lanvetix.Models;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// What the user asked for on the search page. Empty item types and groups mean no filter;
    /// SavedSearchId is positive once the search is saved.
    /// </summary>
    public class SearchRequest
    {
        public string SearchText { get; set; }

        public string LocationHierarchyId { get; set; }

        public List<EntityModel> EntityModels { get; set; } = new List<EntityModel>();

        public List<Group> Groups { get; set; } = new List<Group>();

        public int SavedSearchId { get; set; }
    }
}
