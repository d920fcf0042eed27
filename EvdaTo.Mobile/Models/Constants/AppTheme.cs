namespace EvdaTo.Mobile.Models.Constants
{
    /// <summary>
    /// Theme choices; Default comes first and so has the value zero.
    /// </summary>
    public enum AppTheme
    {
        Default,
        Light,
        Dark
    }
}
