using Lanvetix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Updates the current user's customer groups by id and reports a bool result. It also fetches
    /// a user or the current profile, and registers a mobile device for push.
    /// </summary>
    public interface IUserService
    {
        Task<bool> UpdateUserCustomerGroupsAsync(List<string> groupIds);
        Task<User> GetUserAsync(string userId);
        Task<Profile> GetCurrentUserProfileAsync();
        Task RegisterForPushNotificationsAsync(MobileDevice mobileDevice);
    }
}
