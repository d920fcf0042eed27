/*
 * Describes one interval an object spent in a state value, with an optional exit time.
 */
namespace Lanvetix.Models.History;

public class StateHistory
{
    public string ObjectId { get; set; }
    public string EntityModelId { get; set; }
    public object StateValue { get; set; }
    public DateTime TimeEntered { get; set; }
    public DateTime? TimeExited { get; set; }
}
