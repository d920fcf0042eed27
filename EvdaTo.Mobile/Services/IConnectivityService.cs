using System;
using EvdaTo.Mobile.Models.Constants;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Exposes a settable ConnectionState along with three events: connection lost, connection
    /// established and connection constrained.
    /// </summary>
    public interface IConnectivityService
    {
        event EventHandler OnConnectionLost;
        event EventHandler OnConnectionEstablished;
        event EventHandler OnConnectionConstrained;

        ConnectionState ConnectionState { get; set; }
    }
}
