using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace EvdaTo.Mobile.Models.Search
{
    /// <summary>
    /// A search saved under a title for one user and customer.
    /// </summary>
    public class SavedSearch : StoredSearch
    {
        public string Title { get; set; }
    }

    /// <summary>
    /// What recent and saved searches keep: one user's and customer's search, its item types and
    /// groups stored as JSON columns.
    /// </summary>
    public abstract class StoredSearch
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public string UserId { get; set; }

        [Indexed]
        public string CustomerId { get; set; }

        public string SearchText { get; set; }

        public string LocationHierarchyId { get; set; }

        public DateTime Created { get; set; }

        public string EntityModelsJson { get; set; }

        public string GroupsJson { get; set; }

        [Ignore, JsonIgnore]
        public List<SavedSearchEntityModel> EntityModels
        {
            get => JsonConvert.DeserializeObject<List<SavedSearchEntityModel>>(EntityModelsJson ?? "[]");
            set => EntityModelsJson = JsonConvert.SerializeObject(value ?? new List<SavedSearchEntityModel>());
        }

        [Ignore, JsonIgnore]
        public List<SavedSearchGroup> Groups
        {
            get => JsonConvert.DeserializeObject<List<SavedSearchGroup>>(GroupsJson ?? "[]");
            set => GroupsJson = JsonConvert.SerializeObject(value ?? new List<SavedSearchGroup>());
        }
    }

    /// <summary>An item type chosen in a saved or recent search.</summary>
    public class SavedSearchEntityModel
    {
        public string EntityModelId { get; set; }

        public string Name { get; set; }
    }

    /// <summary>A group chosen in a saved or recent search.</summary>
    public class SavedSearchGroup
    {
        public string GroupId { get; set; }

        public string Name { get; set; }
    }
}
