/*
 * Holds a time-stamped value change for a single field of an object, with the prior value and its
 * timestamp kept beside the new one. ChangeHistoryDataPoint is a bare time and value pair.
 */
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.History;

public class ChangeHistory
{
    public string Id { get; set; }

    [Required] public string ObjectId { get; set; }

    [Required] public string ObjectType { get; set; }

    public string EntityModelId { get; set; }

    [Required] public string FieldId { get; set; }

    public Descriptor Descriptor { get; set; }

    public DateTime DateTime { get; set; }

    public object Value { get; set; }

    public DateTime? PreviousValueDateTime { get; set; }

    public object PreviousValue { get; set; }
}

public class ChangeHistoryDataPoint
{
    public DateTime Time { get; set; }
    public object Value { get; set; }
}
