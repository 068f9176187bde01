// Stand-in for the PlaytestCloud SDK (global namespace, as the game calls it): events are kept in
// Events and written to standard output instead of being sent to the playtest recording.
using System;
using System.Collections.Generic;

public static class PlaytestCloud
{
    public static readonly List<string> Events = new List<string>();

    public static void TrackEvent(string message)
    {
        Events.Add(message);
        Console.WriteLine("[PlaytestCloud] TrackEvent: " + message);
    }
}
