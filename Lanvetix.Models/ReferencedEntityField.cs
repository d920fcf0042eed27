/*
 * Serializable EntityField subtype carrying a referenced entity id, a name and a persisted flag,
 * each as a plain auto-property.
 */
using System;

namespace Lanvetix.Models
{
    [Serializable]
    public class ReferencedEntityField : EntityField
    {
        /// <inheritdoc />
        public string ReferencedEntityId { get; set; }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public bool IsPersisted { get; set; }

    }
}
