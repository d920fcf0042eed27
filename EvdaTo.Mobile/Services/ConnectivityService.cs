/*
 * Tracks whether the phone has full, constrained or no internet, using Xamarin.Essentials. The
 * state is read once at construction and then updated from the platform's change event. One of
 * three events fires only when the mapped state differs from the stored one.
 */
using System;
using Xamarin.Essentials;
using EvdaTo.Mobile.Models.Constants;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Follows the phone's network access: full internet is Connected, constrained internet is
    /// Constrained, anything else NotConnected. Each change of state raises its event once.
    /// </summary>
    public class ConnectivityService : IConnectivityService
    {
        public ConnectivityService()
        {
            ConnectionState = ToConnectionState(Connectivity.NetworkAccess);
            Connectivity.ConnectivityChanged += ConnectivityOnConnectivityChanged;
        }

        public event EventHandler OnConnectionLost;
        public event EventHandler OnConnectionEstablished;
        public event EventHandler OnConnectionConstrained;

        public ConnectionState ConnectionState { get; set; }

        private void ConnectivityOnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var connectionState = ToConnectionState(e.NetworkAccess);
            // The platform can report changes that map to the same state, such as a switch of
            // connection profile while internet stays available; these raise no event.
            if (connectionState == ConnectionState)
            {
                return;
            }

            // The state is stored before the event fires, so handlers that read ConnectionState
            // see the new value.
            ConnectionState = connectionState;
            switch (connectionState)
            {
                case ConnectionState.Connected:
                    OnConnectionEstablished?.Invoke(this, EventArgs.Empty);
                    break;
                case ConnectionState.Constrained:
                    OnConnectionConstrained?.Invoke(this, EventArgs.Empty);
                    break;
                default:
                    OnConnectionLost?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        private static ConnectionState ToConnectionState(NetworkAccess networkAccess)
        {
            switch (networkAccess)
            {
                case NetworkAccess.Internet:
                    return ConnectionState.Connected;
                case NetworkAccess.ConstrainedInternet:
                    return ConnectionState.Constrained;
                default:
                    return ConnectionState.NotConnected;
            }
        }
    }
}
