namespace Alsanor.Futurama
{
    /// <summary>
    /// Values sent with tracking calls. Each is tracked by its name.
    /// </summary>
    public static class TrackingEnumsMapping
    {
        /// <summary>
        /// Where an ad was shown.
        /// </summary>
        public enum AdTypeOrigin
        {
            Level
        }
    }
}
