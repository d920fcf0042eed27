/*
 * Bus message describing a change to any object: the item, customer and user, the change type and
 * field-level changes.
 */
using System;
using System.Collections.Generic;
using Lanvetix.Models.History;

namespace Lanvetix.Models.Bus.Messages
{
    public class ObjectChangeBusMessage : IBusMessage
    {
        public List<FieldChange> Changes { get; set; }
        public ItemChangeType ChangeType { get; set; }
        public DateTime Created { get; set; }
        public string CustomerId { get; set; }
        public bool IsOutOfSequence { get; set; }
        public object Item { get; set; }

        public string TrackingId { get; set; }

        public string UserId { get; set; }

        /// <summary>
        /// Leaves Changes null and Created at DateTime.MinValue, unlike the other constructor.
        /// </summary>
        public ObjectChangeBusMessage()
        {
            
        }

        public ObjectChangeBusMessage(object item, string customerId, string userId, ItemChangeType changeType, List<FieldChange> changes = null)
        {
            Item = item;
            CustomerId = customerId;
            UserId = userId;
            ChangeType = changeType;
            // A null changes argument becomes an empty list, so messages built here never carry
            // null Changes.
            Changes = changes ?? new List<FieldChange>();
            // Stamped in UTC at construction. TrackingId and IsOutOfSequence are left at their
            // defaults.
            Created = DateTime.UtcNow;
        }
    }
}
