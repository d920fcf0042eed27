/*
 * Fetches all locations of the signed-in user's customer through a cached GET, so repeated calls
 * within an hour reuse the stored answer. It throws if no user is signed in.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Services
{
    public class LocationService : ILocationService
    {
        // Services
        private readonly IDataService dataService;
        private readonly ISessionService sessionService;

        public LocationService()
        {
            dataService = DependencyService.Get<IDataService>();
            sessionService = DependencyService.Get<ISessionService>();
        }

        public Task<List<Location>> GetLocationsAsync()
        {
            var customerId = sessionService.CurrentUser.UserCustomer.CustomerId;

            return dataService.GetAsync<List<Location>>($"customers/{customerId}/locations");
        }
    }
}
