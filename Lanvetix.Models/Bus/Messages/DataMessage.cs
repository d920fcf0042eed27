/*
 * Bus message types for data-source readings held as name/value string fields. The current
 * DataSourceBusMessage gets a fresh id and an empty field list when it is created and can
 * deep-copy itself. The obsolete V1 shapes batch several timestamped readings under one data
 * source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvetix.Models.Bus.Messages
{
    public class DataMessageField
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    [Obsolete("This is for v1 compatibility only")]
    public class DataMessageV1
    {
        public DateTime Dt { get; set; }
        public DataMessageField KeyField { get; set; }

        public List<DataMessageField> FieldValues { get; set; }

        public bool IsOfflineData { get; set; }

        public string PackageId { get; set; }
    }

    public class DataSourceBusMessage : IBusMessage, ICloneable
    {
        public string Id { get; set; }
        public string DataSourceId { get; set; }
        public string CustomerId { get; set; }
        public string EntityId { get; set; }
        public DateTime DateTime { get; set; }
        public bool IsOfflineData { get; set; }
        public List<DataMessageField> Fields { get; set; }

        public DataSourceBusMessage()
        {
            // The "N" format gives 32 hex digits with no hyphens. Each new message gets its own id
            // until a setter overwrites it.
            Id = Guid.NewGuid().ToString("N");
            // Starting with an empty list lets callers add fields, and lets Clone run, without a
            // null check.
            Fields = new List<DataMessageField>();
        }

        public object Clone()
        {
            // Fields are copied item by item, so editing the clone's fields leaves the source
            // untouched. Id is carried over, so the clone shares the original's id. Clone throws
            // ArgumentNullException if Fields was set to null.
            return new DataSourceBusMessage
            {
                CustomerId = CustomerId,
                DataSourceId = DataSourceId,
                DateTime = DateTime,
                EntityId = EntityId,
                Fields = Fields.Select(x => new DataMessageField {Name = x.Name, Value = x.Value}).ToList(),
                Id = Id,
                IsOfflineData = IsOfflineData
            };
        }
    }

    [Obsolete("This is for v1 compatibility only")]
    public class DataSourceBusMessageV1 : IBusMessage
    {
        public string Id { get; set; }
        public string DataSourceId { get; set; }
        public List<DataMessageV1> DataMessages { get; set; }
        public string CustomerId { get; set; }
    }
}
