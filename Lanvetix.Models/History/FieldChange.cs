/*
 * Holds the old and new value of one field within a change record, and can produce a copy of
 * itself.
 */
namespace Lanvetix.Models.History;

public class FieldChange : ICloneable
{
    public string Id { get; set; }
    public string Name { get; set; }
    public object OldValue { get; set; }
    public DateTime? OldValueDateTime { get; set; }
    public object NewValue { get; set; }
    public DateTime NewValueDateTime { get; set; }
    public DataType DataType { get; set; }
    public Descriptor Descriptor { get; set; }

    /// <summary>
    /// Shallow copy: every property is copied, but the OldValue and NewValue objects are shared by
    /// reference, so changing one of them is visible through both instances.
    /// </summary>
    public object Clone()
    {
        return new FieldChange
        {
            DataType = DataType,
            Descriptor = Descriptor,
            Id = Id,
            Name = Name,
            NewValue = NewValue,
            NewValueDateTime = NewValueDateTime,
            OldValue = OldValue,
            OldValueDateTime = OldValueDateTime
        };
    }
}
