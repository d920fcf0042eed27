/*
 * Looks up an entity model's field definitions by id, by descriptor or by source. Lookups by id
 * and by descriptor also search the model's ReferencedFields. The monitoring type is inferred only
 * from which status descriptors the model's own fields carry.
 */
namespace Lanvetix.Models.Extensions;

public static class EntityModelExtensions
{
    public static EntityModelField GetField(this EntityModel entityModel, string fieldId)
    {
        var field = entityModel.Fields.FirstOrDefault(x => x.Id == fieldId);
        // Own fields are searched first; the result is null when neither list has the id.
        if(field == null)
        {
            field = entityModel.ReferencedFields.FirstOrDefault(x => x.Id == fieldId);
        }

        return field;
    }

    public static List<EntityModelField> GetFieldsByDescriptors(this EntityModel entityModel,
        params Descriptor[] descriptors)
    {
        var fields = new List<EntityModelField>();

        fields.AddRange(entityModel.Fields.Where(x => descriptors.Contains(x.Descriptor)));
        fields.AddRange(entityModel.ReferencedFields.Where(x => descriptors.Contains(x.Descriptor)));
        // No sorting is applied: own fields come first in list order, then referenced ones.
        return fields;
    }
    
    public static EnvironmentalMonitoringType GetEnvironmentalMonitoringType(this EntityModel entityModel)
    {
        // Humidity is checked before temperature, so a model carrying both status descriptors
        // reports Humidity. Referenced fields are not considered.
        if (entityModel.Fields.Any(x => x.Descriptor == Descriptor.HumidityStatus))
        {
            return EnvironmentalMonitoringType.Humidity;
        }

        if (entityModel.Fields.Any(x => x.Descriptor == Descriptor.TemperatureStatus))
        {
            return EnvironmentalMonitoringType.Temperature;
        }

        return EnvironmentalMonitoringType.None;
    }

    public static EntityModelField GetEntityReferenceField(this EntityModel entityModel,
        string referencedEntityModelId)
    {
        // SingleOrDefault throws if more than one own field is sourced from the same referenced
        // entity model, and returns null if none is.
        return entityModel.Fields.SingleOrDefault(f => f.Source == EntityModelFieldSource.EntityModel &&
                                                       f.SourceValue == referencedEntityModelId);
    }
}
