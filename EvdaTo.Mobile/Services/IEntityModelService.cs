using Lanvetix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Reads a single entity by id, all entities of one model, a single model, or every model. The
    /// call for every model includes ancestor location hierarchies unless it is passed false.
    /// </summary>
    public interface IEntityModelService
    {
        Task<Entity> GetEntityAsync(string entityId);
        Task<List<Entity>> GetEntitiesAsync(string entityModelId);
        Task<EntityModel> GetEntityModelAsync(string entityModelId);
        Task<List<EntityModel>> GetEntityModelsAsync(bool includeAncestorLocationHierarchies = true);
    }
}
