namespace main
{
    /// <summary>
    /// Names the screen flow reserves for its own events.
    /// </summary>
    public static class Common
    {
        public static class ReservedViewActions
        {
            /// <summary>
            /// Sent by a screen that is done; the flow goes on from it.
            /// </summary>
            public const string Continue = "!Continue";
        }
    }
}
