/*
 * Loads the maps of the signed-in user's customer through cached GETs. The list call also replaces
 * the session's Maps, which sign-in fills by calling it before LoggedIn. Loading a single map
 * leaves the session untouched.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Services
{
    public class MapService : IMapService
    {
        // Services
        private readonly IDataService dataService;
        private readonly ISessionService sessionService;

        public MapService()
        {
            dataService = DependencyService.Get<IDataService>();
            sessionService = DependencyService.Get<ISessionService>();
        }

        public async Task<List<Map>> GetMapsAsync()
        {
            var customerId = sessionService.CurrentUser.UserCustomer.CustomerId;
            var maps = await dataService.GetAsync<List<Map>>($"customers/{customerId}/maps");

            // The session keeps the maps too; NotificationsViewModel offers "View on Map" only
            // when it holds some.
            sessionService.Maps = new ObservableCollection<Map>(maps);

            return maps;
        }

        public Task<Map> GetMapAsync(string mapId)
        {
            var customerId = sessionService.CurrentUser.UserCustomer.CustomerId;

            return dataService.GetAsync<Map>($"customers/{customerId}/maps/{mapId}");
        }
    }
}
