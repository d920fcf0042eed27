namespace EvdaTo.Mobile.Models
{
    /// <summary>
    /// Handler for object changes; the sender comes first and the changed object of type T second.
    /// </summary>
    public delegate void ObjectChangeReceivedHandler<in T>(object sender, T obj);
}
