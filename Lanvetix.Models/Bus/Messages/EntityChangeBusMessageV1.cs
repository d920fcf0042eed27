/*
 * Obsolete V1 shapes of an entity-change bus message. Each change record carries a full snapshot
 * of the entity, with its attributes, references to other entities and data-source links, plus old
 * and new values for each changed attribute. Location and map entities extend the base entity with
 * their own fields. The message's customer id is read from the embedded entity rather than stored.
 */
using System;
using System.Collections.Generic;
using Lanvetix.Models.History;

namespace Lanvetix.Models.Bus.Messages
{
    /// <summary>
    /// One attribute in the entity snapshot: a loosely typed Value alongside its DataType, the time
    /// it was last updated and a StoreHistory flag.
    /// </summary>
    [Obsolete("This is for v1 compatibility only")]
    public class EntityChangeBusMessageEntityAttributeV1
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Descriptor Descriptor { get; set; }
        public IdName AttributeModelId { get; set; }
        public DataType DataType { get; set; }
        public IdName DataSourceId { get; set; }
        public object Value { get; set; }
        public DateTime LastUpdated { get; set; }
        public bool StoreHistory { get; set; }
    }

    /// <summary>
    /// Link from the entity to a data source, with the link value kept as a string.
    /// </summary>
    [Obsolete("This is for v1 compatibility only")]
    public class EntityChangeBusMessageEntityDataSourceLinkV1
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public IdName DataSourceId { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Reference stored under an attribute, naming another entity and that entity's model as IdName
    /// pairs.
    /// </summary>
    [Obsolete("This is for v1 compatibility only")]
    public class EntityChangeBusMessageEntityReferenceV1
    {
        public string Id { get; set; }
        public IdName AttributeId { get; set; }
        public IdName EntityId { get; set; }
        public IdName EntityModelId { get; set; }
    }

    /// <summary>
    /// Base entity snapshot. Most related items are IdName pairs, and its CustomerId is the source
    /// of the message's customer id.
    /// </summary>
    [Obsolete("This is for v1 compatibility only")]
    public class EntityChangeBusMessageEntityV1
    {
        public string Id { get; set; }
        public DocumentTypeV1 DocumentType { get; set; }
        public DateTime Created { get; set; }
        public string Version { get; set; }
        public DateTime LastUpdated { get; set; }
        public DocumentStateV1 State { get; set; }
        public string Name { get; set; }
        public string CustomerId { get; set; }
        public IdName EntityModelId { get; set; }
        public IdName ComplianceGroupId { get; set; }
        public List<IdName> GroupIds { get; set; }
        public List<EntityChangeBusMessageEntityAttributeV1> Attributes { get; set; }
        public List<EntityChangeBusMessageEntityReferenceV1> EntityReferences { get; set; }
        public List<EntityChangeBusMessageEntityDataSourceLinkV1> DataSourceLinks { get; set; }
        public IdName LocationHierarchyLevel { get; set; }
    }

    /// <summary>
    /// Location variant of the entity that adds a parent reference and a Polygon shape.
    /// </summary>
    [Obsolete("This is for v1 compatibility only")]
    public class EntityChangeBusMessageLocationV1 : EntityChangeBusMessageEntityV1
    {
        public IdName Parent { get; set; }
        public Polygon Shape { get; set; }
    }

    /// <summary>
    /// Map variant of the entity that adds height, width, a scale, a binary reference and a list of
    /// location ids.
    /// </summary>
    [Obsolete("This is for v1 compatibility only")]
    public class EntityChangeBusMessageMapV1 : EntityChangeBusMessageEntityV1
    {
        public int Height { get; set; }
        public int Width { get; set; }
        public float Scale { get; set; }
        public IdName BinaryId { get; set; }
        public List<IdName> LocationIds { get; set; }
    }

    [Obsolete("This is for v1 compatibility only")]
    public class EntityChangeBusMessageV1 : IBusMessage
    {
        public DateTime Created { get; set; }
        public IdName EntityId { get; set; }
        public ItemChangeType ChangeType { get; set; }
        public EntityChangeBusMessageEntityV1 Entity { get; set; }
        public List<EntityChangeBusMessageV1ChangedAttribute> ChangedAttributes { get; set; }
        /// <summary>
        /// Derived from the embedded entity, so it is null whenever Entity is null and cannot be
        /// set on its own.
        /// </summary>
        public string CustomerId => Entity?.CustomerId;
    }

    /// <summary>
    /// Old and new value of one changed attribute. OldValueDt is nullable, so a change with no
    /// earlier value can leave it null, while NewValueDt always holds a time.
    /// </summary>
    [Obsolete("This is for v1 compatibility only")]
    public class EntityChangeBusMessageV1ChangedAttribute
    {
        public IdName EntityModelId { get; set; }
        public IdName AttributeModelId { get; set; }
        public string AttributeId { get; set; }
        public DataType DataType { get; set; }
        public Descriptor Descriptor { get; set; }
        public object NewValue { get; set; }
        public DateTime NewValueDt { get; set; }
        public object OldValue { get; set; }
        public DateTime? OldValueDt { get; set; }
    }
}
