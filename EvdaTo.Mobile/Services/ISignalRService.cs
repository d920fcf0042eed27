using Lanvetix.Models;
using EvdaTo.Mobile.Models;
using System;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Exposes the real-time connection through Initialize, ConnectAsync, DisconnectAsync and
    /// DisposeAsync. It raises events for connection state changes and for entity changes, new
    /// notifications and dismissed notifications. ConnectionState is read-only here and a string,
    /// unlike the enum on IConnectivityService.
    /// </summary>
    public interface ISignalRService
    {
        string ConnectionState { get; }

        event EventHandler Connected;
        event EventHandler Connecting;
        event EventHandler Disconnected;
        event ObjectChangeReceivedHandler<Entity> EntityChangeReceived;
        event NewNotificationReceivedHandler<Notification> NewNotificationReceived;
        event DismissedNotificationReceivedHandler<Notification> DismissedNotificationReceived;

        void Initialize();

        Task ConnectAsync();

        Task DisconnectAsync();

        Task DisposeAsync();
    }
}
