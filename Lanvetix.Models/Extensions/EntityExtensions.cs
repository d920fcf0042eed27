/*
 * Extension methods that read and write an entity's field values across two lists: its own Fields
 * and its ReferencedFields. Lookups by id search Fields first and fall back to ReferencedFields,
 * so an id present in both resolves to the owned field. GetOrAddField only ever appends to Fields.
 * SetFieldValue reports success for a referenced field only when that field is persisted.
 * WithoutTransientFields replaces the entity's Fields list on the passed instance and returns that
 * same instance for chaining.
 */
using Lanvetix.Models;

namespace Lanvetix.Models.Extensions
{
    public static class EntityExtensions
    {
        public static List<EntityField> GetFieldsByDescriptors(this Entity entity, params Descriptor[] descriptors)
        {
            var fields = new List<EntityField>();
            fields.AddRange(entity.Fields.Where(x => descriptors.Contains(x.Descriptor)));
            // Referenced fields are projected into new EntityField objects that carry only data
            // type, descriptor, values, model field id and timestamp. Setting properties on a
            // returned copy therefore leaves the referenced field unchanged.
            fields.AddRange(entity.ReferencedFields.Where(x => descriptors.Contains(x.Descriptor))
                    .Select(r => new EntityField
                    {
                        DataType = r.DataType,
                        Descriptor = r.Descriptor,
                        DisplayValue = r.DisplayValue,
                        EntityModelFieldId = r.EntityModelFieldId,
                        LastUpdated = r.LastUpdated,
                        Value = r.Value
                    }));
            // Owned and referenced matches are merged and sorted newest LastUpdated first, so
            // which list a field came from is lost. A caller taking the first element gets the
            // most recently updated match.
            return fields.OrderByDescending(x => x.LastUpdated).ToList();
        }
        
        public static EntityField GetOrAddField(this Entity entity, EntityModelField modelField)
        {
            var field = entity.Fields.FirstOrDefault(x => x.EntityModelFieldId == modelField.Id);
            // A missing field is created with only its model field id set and appended to Fields.
            // A second call with the same model field finds and returns that instance instead of
            // adding a duplicate.
            if (field == null)
            {
                field = new EntityField
                {
                    EntityModelFieldId = modelField.Id
                };
                entity.Fields.Add(field);
            }

            return field;
        }

        public static EntityField GetField(this Entity entity, string fieldId)
        {
            var field = entity.Fields.FirstOrDefault(x => x.EntityModelFieldId == fieldId);
            // Owned fields win over referenced ones with the same id; the result is null when
            // neither list matches.
            if (field == null)
            {
                field = entity.ReferencedFields.FirstOrDefault(x => x.EntityModelFieldId == fieldId);
            }
            return field;
        }

        /// <summary>
        /// Returns true when an owned field was updated. For a referenced field the value is still
        /// written, but the result is that field's IsPersisted flag. An unknown id changes nothing
        /// and returns false. A null lastUpdated stamps the current UTC time.
        /// </summary>
        public static bool SetFieldValue(this Entity entity, string fieldId, object fieldValue,
            string displayValue = "", DateTime? lastUpdated = null)
        {
            var field = entity.Fields.FirstOrDefault(x => x.EntityModelFieldId == fieldId);
            if (field != null)
            {
                field.Value = fieldValue;
                field.DisplayValue = displayValue;
                field.LastUpdated = lastUpdated ?? DateTime.UtcNow;
                return true;
            }

            var refField = entity.ReferencedFields.FirstOrDefault(x => x.EntityModelFieldId == fieldId);
            if (refField != null)
            {
                refField.Value = fieldValue;
                refField.DisplayValue = displayValue;
                refField.LastUpdated = lastUpdated ?? DateTime.UtcNow;
                return refField.IsPersisted;
            }

            return false;
        }

        public static Entity WithoutTransientFields(this Entity entity)
        {
            // Filtering builds a new list that is assigned back to the entity, so the caller's
            // entity is changed and ReferencedFields is left untouched.
            entity.Fields = entity.Fields.Where(f => !f.IsTransient)
                .ToList();
            return entity;
        }
    }
}
