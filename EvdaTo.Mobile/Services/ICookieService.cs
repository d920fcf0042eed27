namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Exposes one Clear call that takes no arguments and returns nothing.
    /// </summary>
    public interface ICookieService
    {
        void Clear();
    }
}
