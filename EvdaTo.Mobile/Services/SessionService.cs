/*
 * Holds the app's session state in three places: endpoint and notification-hub settings in plain
 * app settings, token, company, login-mode, device-token and user-id values in platform secure
 * storage, and user, profile, group, map and notification data in memory only. Secure-storage
 * reads and writes are asynchronous calls that TaskHelper runs synchronously, so touching those
 * properties blocks the caller. ChangeEnvironmentTo clears the token and rewrites the endpoint
 * settings, Initialize rebuilds CurrentUser from the stored UserId, IsSessionValid checks locally
 * that token and user both exist, and IsSessionActive also probes the server. Most setters raise
 * PropertyChanged, and setting OpenNotifications also broadcasts a refresh message.
 */
using Acr.UserDialogs;
using FFImageLoading;
using JetBrains.Annotations;
using Lanvetix.Models;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using EvdaTo.Mobile.Helpers;
using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Models.Constants;
using EvdaTo.Mobile.Models.Exceptions;

namespace EvdaTo.Mobile.Services
{
    public class SessionService : ISessionService, INotifyPropertyChanged
    {
        /// <summary>
        /// Read through CrossSettings.Current on every access rather than cached in a field.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        #region ISettings

        public string BaseApiUrl
        {
            // With nothing stored, the getter returns the same address that ChangeEnvironmentTo
            // writes for Live, so an untouched install behaves as Live.
            get => AppSettings.GetValueOrDefault(SettingKey.BaseApiUrl, "https://web.flightdesk.example/api/v2/");
            set
            {
                AppSettings.AddOrUpdateValue(SettingKey.BaseApiUrl, value);
                NotifyPropertyChanged();
            }
        }

        public string BaseSignalRUrl
        {
            get => AppSettings.GetValueOrDefault(SettingKey.BaseSignalRUrl, "https://signalr.flightdesk.example/v1");
            set
            {
                AppSettings.AddOrUpdateValue(SettingKey.BaseSignalRUrl, value);
                NotifyPropertyChanged();
            }
        }

        public string AzureNotificationHubConnectionString
        {
            // The fallback matches the value the Live branch of ChangeEnvironmentTo writes.
            get => AppSettings.GetValueOrDefault(SettingKey.AzureNotificationHubConnectionString, "Endpoint=sb://notifications-live.flightdesk.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<live-shared-access-key>    ");
            set
            {
                AppSettings.AddOrUpdateValue(SettingKey.AzureNotificationHubConnectionString, value);
                NotifyPropertyChanged();
            }
        }

        public string AzureNotificationHubName
        {
            get => AppSettings.GetValueOrDefault(SettingKey.AzureNotificationHubName, "notifications-live");
            set
            {
                AppSettings.AddOrUpdateValue(SettingKey.AzureNotificationHubName, value);
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region SecureStorage

        public string AuthenticationToken
        {
            // A missing key reads as null, which IsSessionValid and Initialize treat as having no
            // token.
            get => TaskHelper.RunSynchronously(() => SecureStorage.GetAsync(SettingKey.AuthenticationToken));
            set
            {
                // A null or empty token deletes the stored key rather than saving it.
                UpdateSecureStorage(SettingKey.AuthenticationToken, value);
                NotifyPropertyChanged();
            }
        }

        public string CompanyCode
        {
            get => TaskHelper.RunSynchronously(() => SecureStorage.GetAsync(SettingKey.CompanyCode));
            set
            {
                UpdateSecureStorage(SettingKey.CompanyCode, value);
                NotifyPropertyChanged();
            }
        }

        public bool UseExternalLoginProvider
        {
            get
            {
                // The value is stored as bool.ToString text; a missing key or unparsable text
                // makes TryParse leave result false.
                bool.TryParse(TaskHelper.RunSynchronously(() => SecureStorage.GetAsync(SettingKey.UseExternalLoginProvider)), out var result);
                return result;
            }
            set
            {
                UpdateSecureStorage(SettingKey.UseExternalLoginProvider, value.ToString());
                NotifyPropertyChanged();
            }
        }

        public string PushNotificationDeviceToken
        {
            get => TaskHelper.RunSynchronously(() => SecureStorage.GetAsync(SettingKey.PushNotificationDeviceToken));
            // Unlike the other secure-storage properties, this setter raises no PropertyChanged.
            set => UpdateSecureStorage(SettingKey.PushNotificationDeviceToken, value);
        }

        #endregion

        /// <summary>
        /// Kept in memory only and not persisted between runs.
        /// </summary>
        public string ExternalUrl { get; set; }

        public string UserId
        {
            // Persisted so Initialize can reload CurrentUser after a restart.
            get => TaskHelper.RunSynchronously(() => SecureStorage.GetAsync(SettingKey.UserId));
            set
            {
                UpdateSecureStorage(SettingKey.UserId, value);
                NotifyPropertyChanged();
            }
        }

        public ObservableCollection<Group> Groups { get; set; } = new ObservableCollection<Group>();
        public ObservableCollection<Map> Maps { get; set; } = new ObservableCollection<Map>();

        private ObservableCollection<Notification> openNotifications = new ObservableCollection<Notification>();
        public ObservableCollection<Notification> OpenNotifications
        {
            get => openNotifications;
            set
            {
                // The assigned items are copied into a new collection sorted by Type.Priority,
                // then Created; items with a null Type get a null key, which the default comparer
                // sorts first. Binding to the old instance will not see the new list, and a null
                // value makes OrderBy throw ArgumentNullException.
                openNotifications = new ObservableCollection<Notification>(value
                    .OrderBy(n => n.Type?.Priority)
                    .ThenBy(n => n.Created)
                    .ToList());
                NotifyPropertyChanged();
                // Sent after PropertyChanged, so receivers reading OpenNotifications get the newly
                // sorted collection.
                MessagingCenter.Send(this, MessagingCenterMessage.Notification.Refreshed);
            }
        }

        private User currentUser;
        public User CurrentUser
        {
            get => currentUser;
            set
            {
                // The stored UserId is written before the field; assigning null removes the stored
                // id, which stops Initialize from reloading a user.
                UserId = value?.Id;
                currentUser = value;
            }
        }

        public Profile CurrentUserProfile { get; set; }

        public void ChangeEnvironmentTo(string environment)
        {
            // The token is cleared before the switch, so even an unrecognised environment name
            // leaves the session logged out.
            AuthenticationToken = null;

            switch (environment)
            {
                case Models.Constants.Environment.Live:
                    // LIVE
                    AzureNotificationHubConnectionString = "Endpoint=sb://notifications-live.flightdesk.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<live-shared-access-key>    ";
                    AzureNotificationHubName = "notifications-live";
                    BaseApiUrl = "https://web.flightdesk.example/api/v2/";
                    BaseSignalRUrl = "https://signalr.flightdesk.example/v1";
                    break;
                case Models.Constants.Environment.Test:
                    // TEST
                    AzureNotificationHubConnectionString = "Endpoint=sb://notifications-test.flightdesk.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<test-shared-access-key>";
                    AzureNotificationHubName = "notifications-test";
                    BaseApiUrl = "https://test.web.flightdesk.example/api/v2/";
                    BaseSignalRUrl = "https://test.signalr.flightdesk.example/v1";
                    break;
                case Models.Constants.Environment.Development:
                    // DEVELOPMENT
                    AzureNotificationHubConnectionString = "";
                    AzureNotificationHubName = "";
                    BaseApiUrl = "https://web-dev.flightdesk.example/api/v2/";
                    BaseSignalRUrl = "https://signalr-dev.flightdesk.example/v1";
                    break;
                default:
                    // Reached after the token is gone but before any endpoint setting has changed.
                    throw new ArgumentOutOfRangeException(nameof(environment));
            }
        }

        public bool IsSessionActive()
        {
            // The local check runs first, so no server call is made without a token and user.
            if (!IsSessionValid())
            {
                return false;
            }

            try
            {
                var locationHierarchyService = DependencyService.Get<ILocationHierarchyService>();
                // The result is discarded; the call serves only as a probe. An
                // UnauthorizedException marks the session inactive, and other exceptions reach the
                // caller.
                TaskHelper.RunSynchronously(() => locationHierarchyService.GetLocationHierarchiesAsync(true));
            }
            catch (UnauthorizedException) { return false; }

            return true;
        }

        public void Initialize(bool destroyExistingSession = false)
        {
            try
            {
                // Clearing CurrentUser also removes the stored UserId, so the reload branch below
                // cannot run after a forced reset.
                if (destroyExistingSession)
                {
                    AuthenticationToken = null;
                    CurrentUser = null;
                }

                // A user is reloaded only when a token exists, none is in memory and an id is
                // stored; otherwise the current state stays as it is.
                if (AuthenticationToken != null && CurrentUser == null && !string.IsNullOrEmpty(UserId))
                {
                    var userService = DependencyService.Get<IUserService>();
                    CurrentUser = TaskHelper.RunSynchronously(()
                        => userService.GetUserAsync(UserId));
                }
            }
            catch (ApiException ex)
            {
                // A 401 from the user lookup discards the token, user and stored id, which leaves
                // IsSessionValid false. Other status codes are rethrown with their stack intact,
                // and exceptions that are not ApiException are not caught here.
                if (ex.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    AuthenticationToken = null;
                    CurrentUser = null;
                }
                else
                {
                    throw;
                }
            }
        }

        public bool IsSessionValid()
        {
            // Purely local, with no server round trip, though reading the token still blocks on
            // secure storage.
            return AuthenticationToken != null && CurrentUser != null;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the calling property's name, and without subscribers the
            // call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private static void UpdateSecureStorage(string settingKey, string value)
        {
            // Deleting the key on null or empty makes the getters read null afterwards instead of
            // an empty value.
            if (string.IsNullOrEmpty(value))
            {
                SecureStorage.Remove(settingKey);
            }
            else
            {
                // Blocks until the write finishes, so a getter called right after sees the new
                // value.
                TaskHelper.RunSynchronously(() => SecureStorage.SetAsync(settingKey, value));
            }
        }
    }
}
