using Lanvetix.Models;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Holds the session: the current user and profile, the auth token, service URLs, notification
    /// hub settings, company and user ids, and observable collections of open notifications, groups
    /// and maps. Because it extends INotifyPropertyChanged, bindings can watch its properties for
    /// changes.
    /// </summary>
    public interface ISessionService : INotifyPropertyChanged
    {
        User CurrentUser { get; set; }
        Profile CurrentUserProfile { get; set; }
        string AuthenticationToken { get; set; }
        string BaseApiUrl { get; set; }
        string BaseSignalRUrl { get; set; }
        string AzureNotificationHubConnectionString { get; set; }
        string AzureNotificationHubName { get; set; }
        string CompanyCode { get; set; }
        string ExternalUrl { get; set; }
        string UserId { get; set; }
        ObservableCollection<Notification> OpenNotifications { get; set; }
        ObservableCollection<Group> Groups { get; set; }
        ObservableCollection<Map> Maps { get; set; }
        bool UseExternalLoginProvider { get; set; }
        string PushNotificationDeviceToken { get; set; }

        /// <summary>
        /// The Environment class holds string constants (Live, Test, Development) that fit this
        /// string parameter.
        /// </summary>
        void ChangeEnvironmentTo(string environment);
        /// <summary>
        /// Validity and activity are two separate checks, each with its own bool result.
        /// </summary>
        bool IsSessionValid();
        bool IsSessionActive();
        /// <summary>
        /// Passing true asks for any existing session to be destroyed; the default of false leaves
        /// it in place.
        /// </summary>
        void Initialize(bool destroyExistingSession = false);
    }
}
