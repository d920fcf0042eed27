namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Shows a titled message for a long or short time, optionally with sound.
    /// </summary>
    public interface IToastService
    {
        void ShowLongMessage(string title, string message, bool playSound);

        void ShowShortMessage(string title, string message, bool playSound);
    }
}
