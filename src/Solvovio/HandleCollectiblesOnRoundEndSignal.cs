namespace Alsanor.Solvovio
{
    using strange.extensions.signal.impl;

    /// <summary>
    /// Signal that handles collectibles on round end.
    /// </summary>
    public class HandleCollectiblesOnRoundEndSignal : Signal
    {

    }
}
