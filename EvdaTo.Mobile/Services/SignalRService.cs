/*
 * Wraps one SignalR hub connection for the session. Initialize builds it with automatic reconnect
 * and maps the hub's three message kinds and its reconnect and close events onto this class's
 * events, which are raised on the main thread. ConnectAsync builds the connection on first use and
 * starts it only from Disconnected. DisconnectAsync stops it, and DisposeAsync releases it so that
 * the next ConnectAsync builds a fresh one.
 */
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
        /// <summary>
        /// Null until Initialize or ConnectAsync first runs, and again after DisposeAsync; every
        /// public member checks for null before using it.
        /// </summary>
        private HubConnection hubConnection;

        public SignalRService()
        {
            sessionService = DependencyService.Get<ISessionService>();
        }

        /// <summary>
        /// Reports Disconnected while no connection exists, such as before the first connect or
        /// after DisposeAsync.
        /// </summary>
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

            // The URL is read only here, so a new BaseSignalRUrl takes effect only after
            // Initialize runs again.
            hubConnection = new HubConnectionBuilder()
                .WithUrl(sessionService.BaseSignalRUrl, options =>
                {
                    options.AccessTokenProvider = () => Task.FromResult(sessionService.AuthenticationToken);
                })
                .WithAutomaticReconnect()
                .Build();

            // The hub calls back on its own threads; listeners update the screen, so each event is
            // raised on the main thread.
            hubConnection.On<string>("NewNotification", json => Device.BeginInvokeOnMainThread(() => NewNotificationReceived?.Invoke(this, Deserialize<Notification>(json))));
            hubConnection.On<string>("DismissedNotification", json => Device.BeginInvokeOnMainThread(() => DismissedNotificationReceived?.Invoke(this, Deserialize<Notification>(json))));
            hubConnection.On<string>("EntityChange", json => Device.BeginInvokeOnMainThread(() => EntityChangeReceived?.Invoke(this, Deserialize<Entity>(json))));

            // Reconnecting is reported as Connecting, Reconnected as Connected, and Closed as
            // Disconnected.
            hubConnection.Reconnecting += exception => OnMainThread(Connecting);
            hubConnection.Reconnected += connectionId => OnMainThread(Connected);
            hubConnection.Closed += exception => OnMainThread(Disconnected);
        }

        public async Task ConnectAsync()
        {
            if (hubConnection == null)
            {
                Initialize();
            }

            // Connecting, Connected and Reconnecting all return here, so a second call made while
            // a start or reconnect is under way does nothing.
            if (hubConnection.State != HubConnectionState.Disconnected)
            {
                return;
            }

            // These two events are raised on the caller's thread, not posted to the main thread;
            // if StartAsync throws, Connected is not raised and the exception reaches the caller.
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
                // Cleared so that the next ConnectAsync builds a new connection through
                // Initialize.
                hubConnection = null;
            }
        }

        /// <summary>
        /// The handler passed in is the event's subscriber list as it stood when the hub event
        /// fired. The completed task satisfies the Task-returning signature of the hub's reconnect
        /// and close callbacks.
        /// </summary>
        private Task OnMainThread(EventHandler handler)
        {
            Device.BeginInvokeOnMainThread(() => handler?.Invoke(this, EventArgs.Empty));
            return Task.CompletedTask;
        }

        private static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, DataService.JsonSettings);
        }
    }
}
