namespace EvdaTo.Mobile.Models
{
    /// <summary>
    /// Handler shape for new notifications; T is contravariant, so a handler for a base type fits.
    /// </summary>
    public delegate void NewNotificationReceivedHandler<in T>(object sender, T obj);
}
