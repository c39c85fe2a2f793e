namespace Alsanor.Futurama
{
    /// <summary>
    /// The Facebook request types the game answers. A pulled request is kept only when its type
    /// contains one of these.
    /// </summary>
    public static class FBRequestType
    {
        public static readonly string[] all = { "ask_for_lives", "send_lives", "thanks_for_lives" };
    }
}
