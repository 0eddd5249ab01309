// Stand-in for the phone's share sheet: records what the game asked to share.
using System.Collections.Generic;

public static class ShareSheet
{
    public static readonly List<string> Shared = new List<string>();
    static ShareSheet() { UnityEngine.Host.resetActions += Shared.Clear; }

    public static void Share(string text) { Shared.Add(text); }
}
