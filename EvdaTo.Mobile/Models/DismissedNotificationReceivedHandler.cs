namespace EvdaTo.Mobile.Models
{
    /// <summary>
    /// Generic handler for dismissed notifications; because T is marked in, a handler for a base
    /// type can stand in.
    /// </summary>
    public delegate void DismissedNotificationReceivedHandler<in T>(object sender, T obj);
}
