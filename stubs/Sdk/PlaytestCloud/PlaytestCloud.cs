// Stand-in for the PlaytestCloud SDK for Unity (global PlaytestCloud): events are not sent anywhere.
using System.Collections.Generic;

public static class PlaytestCloud
{
    public static void TrackEvent(Dictionary<string, string> parameters)
    {
    }
}
