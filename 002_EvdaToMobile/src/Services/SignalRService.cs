using System;
using System.Threading.Tasks;
using Lanvetix.Models;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using Xamarin.Forms;
using EvdaTo.Mobile.Models;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// The platform's hub at the session's BaseSignalRUrl. Each hub message carries its object as
    /// one JSON string, read with DataService's serializer settings.
    /// </summary>
    public class SignalRService : ISignalRService
    {
        private readonly ISessionService sessionService;
        private HubConnection hubConnection;

        public SignalRService()
        {
            sessionService = DependencyService.Get<ISessionService>();
        }

        public string ConnectionState => (hubConnection?.State ?? HubConnectionState.Disconnected).ToString();

        public event EventHandler Connected;
        public event EventHandler Connecting;
        public event EventHandler Disconnected;
        public event ObjectChangeReceivedHandler<Entity> EntityChangeReceived;
        public event NewNotificationReceivedHandler<Notification> NewNotificationReceived;
        public event DismissedNotificationReceivedHandler<Notification> DismissedNotificationReceived;

        /// <summary>
        /// Builds the connection for the current BaseSignalRUrl; the token is read at each
        /// (re)connect.
        /// </summary>
        public void Initialize()
        {
            // A connection built for an earlier session is let go.
            _ = hubConnection?.DisposeAsync();

            hubConnection = new HubConnectionBuilder()
                .WithUrl(sessionService.BaseSignalRUrl, options =>
                {
                    options.AccessTokenProvider = () => Task.FromResult(sessionService.AuthenticationToken);
                })
                .WithAutomaticReconnect()
                .Build();

            hubConnection.On<string>("NewNotification", json => NewNotificationReceived?.Invoke(this, Deserialize<Notification>(json)));
            hubConnection.On<string>("DismissedNotification", json => DismissedNotificationReceived?.Invoke(this, Deserialize<Notification>(json)));
            hubConnection.On<string>("EntityChange", json => EntityChangeReceived?.Invoke(this, Deserialize<Entity>(json)));

            hubConnection.Reconnecting += exception =>
            {
                Connecting?.Invoke(this, EventArgs.Empty);
                return Task.CompletedTask;
            };
            hubConnection.Reconnected += connectionId =>
            {
                Connected?.Invoke(this, EventArgs.Empty);
                return Task.CompletedTask;
            };
            hubConnection.Closed += exception =>
            {
                Disconnected?.Invoke(this, EventArgs.Empty);
                return Task.CompletedTask;
            };
        }

        public async Task ConnectAsync()
        {
            if (hubConnection == null)
            {
                Initialize();
            }

            if (hubConnection.State != HubConnectionState.Disconnected)
            {
                return;
            }

            Connecting?.Invoke(this, EventArgs.Empty);
            await hubConnection.StartAsync();
            Connected?.Invoke(this, EventArgs.Empty);
        }

        public async Task DisconnectAsync()
        {
            // Closed raises Disconnected.
            if (hubConnection != null && hubConnection.State != HubConnectionState.Disconnected)
            {
                await hubConnection.StopAsync();
            }
        }

        public async Task DisposeAsync()
        {
            if (hubConnection != null)
            {
                await hubConnection.DisposeAsync();
                hubConnection = null;
            }
        }

        private static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, DataService.JsonSettings);
        }
    }
}
