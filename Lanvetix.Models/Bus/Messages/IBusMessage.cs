namespace Lanvetix.Models.Bus.Messages
{
    /// <summary>
    /// A message carried on the bus; every message names the customer it belongs to.
    /// </summary>
    public interface IBusMessage
    {
        string CustomerId { get; }
    }
}
