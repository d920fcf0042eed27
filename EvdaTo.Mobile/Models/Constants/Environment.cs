namespace EvdaTo.Mobile.Models.Constants
{
    /// <summary>
    /// String names for the three environments, kept as constants rather than an enum.
    /// </summary>
    public static class Environment
    {
        public const string Live = "Live";
        public const string Test = "Test";
        public const string Development = "Development";
    }
}
