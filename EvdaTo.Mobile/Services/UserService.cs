/*
 * Calls the server's user endpoints for the signed-in user: changing their group membership,
 * fetching a user or the current profile, and registering the device for push messages. The ids in
 * each URL come from sessionService.CurrentUser. A successful group update replaces that session
 * user with the user the server returns.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanvetix.Models;
using Xamarin.Forms;
using EvdaTo.Mobile.Models.Exceptions;

namespace EvdaTo.Mobile.Services
{
    public class UserService : IUserService
    {
        // Services
        private readonly IDataService dataService;
        private readonly ISessionService sessionService;

        public UserService()
        {
            dataService = DependencyService.Get<IDataService>();
            sessionService = DependencyService.Get<ISessionService>();
        }

        public async Task<bool> UpdateUserCustomerGroupsAsync(List<string> groupIds)
        {
            var user = sessionService.CurrentUser;

            try
            {
                // On success the server's reply becomes the session user, so later reads of
                // CurrentUser see the new group ids. An ApiException becomes false and leaves the
                // session user as it was; any other exception propagates to the caller.
                sessionService.CurrentUser = await dataService.PutAsync<User>($"customers/{user.UserCustomer.CustomerId}/users/{user.Id}/groups", groupIds);
                return true;
            }
            catch (ApiException)
            {
                return false;
            }
        }

        public Task<User> GetUserAsync(string userId)
        {
            // Always asked of the server: SessionService.Initialize relies on a 401 here to end a
            // session whose token the server no longer accepts.
            return dataService.GetAsync<User>($"users/{userId}", forceRefresh: true);
        }

        public Task<Profile> GetCurrentUserProfileAsync()
        {
            var userCustomer = sessionService.CurrentUser.UserCustomer;

            return dataService.GetAsync<Profile>($"customers/{userCustomer.CustomerId}/profiles/{userCustomer.ProfileId}");
        }

        public async Task RegisterForPushNotificationsAsync(MobileDevice mobileDevice)
        {
            (await dataService.PostAsync($"users/{sessionService.CurrentUser.Id}/mobile-devices", mobileDevice)).Dispose();
        }
    }
}
