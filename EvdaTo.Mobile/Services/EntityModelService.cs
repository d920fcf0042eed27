/*
 * Loads entities and entity models for the signed-in user's customer through cached GETs that last
 * an hour. The customer id is read from the session on every call, so it always follows the
 * current user. Each call throws if no user is signed in.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Services
{
    public class EntityModelService : IEntityModelService
    {
        // Services
        private readonly IDataService dataService;
        private readonly ISessionService sessionService;

        public EntityModelService()
        {
            dataService = DependencyService.Get<IDataService>();
            sessionService = DependencyService.Get<ISessionService>();
        }

        private string CustomerId => sessionService.CurrentUser.UserCustomer.CustomerId;

        public Task<Entity> GetEntityAsync(string entityId)
        {
            return dataService.GetAsync<Entity>($"customers/{CustomerId}/entities/{entityId}");
        }

        public Task<List<Entity>> GetEntitiesAsync(string entityModelId)
        {
            // The answer holds every entity of the given model; nothing here filters it by
            // location.
            return dataService.GetAsync<List<Entity>>($"customers/{CustomerId}/entity-models/{entityModelId}/entities");
        }

        public Task<EntityModel> GetEntityModelAsync(string entityModelId)
        {
            return dataService.GetAsync<EntityModel>($"customers/{CustomerId}/entity-models/{entityModelId}");
        }

        public Task<List<EntityModel>> GetEntityModelsAsync(bool includeAncestorLocationHierarchies = true)
        {
            // The bool is written into the query as "True" or "False", as GroupService does.
            return dataService.GetAsync<List<EntityModel>>($"customers/{CustomerId}/entity-models?includeAncestorLocationHierarchies={includeAncestorLocationHierarchies}");
        }
    }
}
