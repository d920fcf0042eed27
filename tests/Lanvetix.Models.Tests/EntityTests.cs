/*
 * Checks the entity and entity model extension helpers on objects holding both their own and
 * referenced fields, including an id present in both lists. The tests show lookups preferring the
 * own field, searches by descriptor returning copies, setters reporting whether a field accepted
 * the value, and field creation and transient-field removal changing the entity in place.
 * NewEntity builds a fresh entity per test so changes in one test cannot leak into another.
 */
using Lanvetix.Models.Extensions;

namespace Lanvetix.Models.Tests;

public class EntityTests
{
    /// <summary>
    /// loc exists both as an own field and as a referenced one; temp is transient, gps has no
    /// persisted flag and kept is persisted.
    /// </summary>
    private static Entity NewEntity() => new()
    {
        Fields = new List<EntityField>
        {
            new() { EntityModelFieldId = "loc", Descriptor = Descriptor.Location, Value = "own", LastUpdated = new DateTime(2024, 1, 1) },
            new() { EntityModelFieldId = "temp", Descriptor = Descriptor.Temperature, IsTransient = true }
        },
        ReferencedFields = new List<ReferencedEntityField>
        {
            new() { EntityModelFieldId = "loc", Descriptor = Descriptor.Location, Value = "referenced" },
            new() { EntityModelFieldId = "gps", Descriptor = Descriptor.GeoCoordinate, Value = "1,2", LastUpdated = new DateTime(2024, 2, 1) },
            new() { EntityModelFieldId = "kept", IsPersisted = true }
        }
    };

    [Fact]
    public void EntityFieldHelpers_FindReadAndSetFields()
    {
        var entity = NewEntity();

        // Although GeoLocation is asked for, the expected result holds the GeoCoordinate field
        // first, then the own and the referenced loc.
        var found = entity.GetFieldsByDescriptors(Descriptor.Location, Descriptor.GeoLocation);
        Assert.Equal(new object[] { "1,2", "own", "referenced" }, found.Select(f => f.Value));
        found[0].Value = "changed";
        // Changing a returned field leaves the referenced field's value untouched, so the results
        // are copies.
        Assert.Equal("1,2", entity.ReferencedFields[1].Value);

        // For an id in both lists the own field wins over the referenced one.
        Assert.Equal("own", entity.GetField("loc").Value);
        Assert.Equal("1,2", entity.GetField("gps").Value);
        Assert.Null(entity.GetField("none"));
        // Returns true for the own loc and the persisted kept field and false for gps and an
        // unknown id, yet the last assert shows gps still changed to 3,4.
        Assert.True(entity.SetFieldValue("loc", "new", "New"));
        Assert.False(entity.SetFieldValue("gps", "3,4"));
        Assert.True(entity.SetFieldValue("kept", 1));
        Assert.False(entity.SetFieldValue("none", 1));
        Assert.Equal(("new", "New", "3,4"), (entity.Fields[0].Value, entity.Fields[0].DisplayValue, entity.ReferencedFields[1].Value));
    }

    [Fact]
    public void GetOrAddField_AddsOnceAndWithoutTransientFields_DropsThem()
    {
        var entity = NewEntity();

        var added = entity.GetOrAddField(new EntityModelField { Id = "new" });

        // A repeated id returns the field added first instead of adding another.
        Assert.Same(added, entity.GetOrAddField(new EntityModelField { Id = "new" }));
        // Removal happens in place and returns the same entity, leaving loc and new once temp is
        // dropped.
        Assert.Same(entity, entity.WithoutTransientFields());
        Assert.Equal(new[] { "loc", "new" }, entity.Fields.Select(f => f.EntityModelFieldId));
    }

    [Fact]
    public void EntityModelFieldHelpers_FindFieldsTypeAndReference()
    {
        var model = new EntityModel
        {
            Fields = new List<EntityModelField>
            {
                new() { Id = "t", Descriptor = Descriptor.TemperatureStatus },
                new() { Id = "ref", Source = EntityModelFieldSource.EntityModel, SourceValue = "m2" }
            },
            ReferencedFields = new List<EntityModelField> { new() { Id = "t", Name = "referenced" }, new() { Id = "h", Descriptor = Descriptor.HumidityStatus } }
        };

        // Own fields win: the own t has no Name, so the referenced t is not returned, while h
        // exists only among referenced fields.
        Assert.Null(model.GetField("t").Name);
        Assert.Equal(Descriptor.HumidityStatus, model.GetField("h").Descriptor);
        Assert.Equal(new[] { "t", "h" }, model.GetFieldsByDescriptors(Descriptor.TemperatureStatus, Descriptor.HumidityStatus).Select(f => f.Id));
        // Finds the field whose source is an entity model with the given id as SourceValue; an
        // unmatched id yields null.
        Assert.Equal("ref", model.GetEntityReferenceField("m2").Id);
        Assert.Null(model.GetEntityReferenceField("m3"));
        // Temperature status alone gives Temperature, adding a humidity status gives Humidity, and
        // no own fields give None.
        Assert.Equal(EnvironmentalMonitoringType.Temperature, model.GetEnvironmentalMonitoringType());
        model.Fields.Add(new EntityModelField { Descriptor = Descriptor.HumidityStatus });
        Assert.Equal(EnvironmentalMonitoringType.Humidity, model.GetEnvironmentalMonitoringType());
        model.Fields.Clear();
        Assert.Equal(EnvironmentalMonitoringType.None, model.GetEnvironmentalMonitoringType());
    }
}
