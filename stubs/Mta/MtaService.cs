// Stand-in for the MTA statistics SDK: records calls; a remote custom property answers the
// caller's default unless the host set a value for it.
using System.Collections.Generic;

public static class MtaService
{
    public static readonly List<string> Calls = new List<string>();
    /// <summary>Remote properties the host sets; missing ones answer the caller's default.</summary>
    public static readonly Dictionary<string, string> CustomProperties = new Dictionary<string, string>();
    static MtaService() { UnityEngine.Host.resetActions += () => { Calls.Clear(); CustomProperties.Clear(); }; }

    public static void SetDebugEnable(bool enable) { Calls.Add("SetDebugEnable " + enable); }
    public static void SetInstallChannel(string channel) { Calls.Add("SetInstallChannel " + channel); }
    public static void StartStatServiceWithAppKey(string appKey) { Calls.Add("StartStatServiceWithAppKey " + appKey); }
    public static string GetCustomProperty(string key, string defaultValue)
    {
        return CustomProperties.TryGetValue(key, out var v) ? v : defaultValue;
    }
}
