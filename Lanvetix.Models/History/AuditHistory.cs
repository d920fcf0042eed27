/*
 * Records one change to a stored object: who made it, when, what kind of change it was, which
 * object was affected and the individual field changes. The Required attributes mark the changer,
 * the object type and the object id as mandatory under data-annotation validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.History;

public class AuditHistory
{
    public string Id { get; set; }

    [Required] public IdName ChangedBy { get; set; }
    
    public bool ChangedByEvdaToAdmin { get; set; }
    
    public List<FieldChange> Changes { get; set; }
    
    public ItemChangeType ChangeType { get; set; }

    [Required] public string ObjectType { get; set; }

    public DateTime ChangeDateTime { get; set; }

    [Required] public string ObjectId { get; set; }

    public string ObjectName { get; set; }

    public string EntityModelId { get; set; }

    public CustomerAppVersion AppVersion { get; set; }
}
