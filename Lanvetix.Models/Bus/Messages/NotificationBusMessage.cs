/*
 * Bus message carrying a notification, the protocol and recipient for delivery, and an optional
 * repeat interval. Its customer id comes from the notification.
 */
using System;
using Newtonsoft.Json;

namespace Lanvetix.Models.Bus.Messages
{
    public class NotificationBusMessage : IBusMessage
    {
        public Notification Notification { get; set; }
        public NotificationProtocol Protocol { get; set; }

        public string Recipient { get; set; }

        /// <summary>
        /// Null when Notification is null.
        /// </summary>
        public string CustomerId => Notification?.CustomerId;

        public TimeSpan? RepeatInterval { get; set; }
    }
}
