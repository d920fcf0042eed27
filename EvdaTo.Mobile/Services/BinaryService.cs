/*
 * Fetches one binary by id for the signed-in user's customer through a cached GET that lasts an
 * hour by default. A user must be signed in, since the customer id comes from the session's
 * CurrentUser.
 */
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Services
{
    public class BinaryService : IBinaryService
    {
        // Services
        private readonly IDataService dataService;
        private readonly ISessionService sessionService;

        public BinaryService()
        {
            dataService = DependencyService.Get<IDataService>();
            sessionService = DependencyService.Get<ISessionService>();
        }

        public Task<Binary> GetBinaryByIdAsync(string id)
        {
            var customerId = sessionService.CurrentUser.UserCustomer.CustomerId;

            return dataService.GetAsync<Binary>($"customers/{customerId}/binaries/{id}");
        }
    }
}
