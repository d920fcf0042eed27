namespace EvdaTo.Mobile.Models
{
    /// <summary>
    /// Page kinds; Search comes first and so has the value zero.
    /// </summary>
    public enum PageType
    {
        Search,
        MapSearch,
        Notifications,
        About,
        Profile,
        Login
    }
}
