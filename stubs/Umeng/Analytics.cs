// Stand-in for the Umeng analytics SDK: records every call so the host can see what was reported.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>Every call, as "Method arg1 arg2 ...", since the last reset.</summary>
        public static readonly List<string> Calls = new List<string>();
        static Analytics() { UnityEngine.Host.resetActions += Calls.Clear; }

        protected static void Record(string call, params object[] args) { Calls.Add(call + (args.Length > 0 ? " " + string.Join(" ", args) : "")); }
        public static void PageBegin(string page) { Record("PageBegin", page); }
        public static void PageEnd(string page) { Record("PageEnd", page); }
        public static void Event(string eventId) { Record("Event", eventId); }
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Record("Start", appKey, channelId); }
        public static void EnableActivityDurationTrack(bool value) { Record("EnableActivityDurationTrack", value); }
    }

    public class GA : Analytics
    {
        public static void Buy(string item, int amount, double price) { Record("Buy", item, amount, price); }
        public static void StartLevel(string level) { Record("StartLevel", level); }
        public static void FinishLevel(string level) { Record("FinishLevel", level); }
    }
}
