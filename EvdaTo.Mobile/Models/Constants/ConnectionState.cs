namespace EvdaTo.Mobile.Models.Constants
{
    /// <summary>
    /// Connection states; NotConnected is zero, so it is the enum's default value.
    /// </summary>
    public enum ConnectionState
    {
        NotConnected,
        Connected,
        Constrained
    }
}
