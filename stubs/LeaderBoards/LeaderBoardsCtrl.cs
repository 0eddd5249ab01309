// Stand-in for the platform's leaderboard and achievement service (a sign-in service): records
// what the game reports and opens; shows nothing.
using System.Collections.Generic;

public static class LeaderBoardsCtrl
{
    public static readonly List<string> Calls = new List<string>();
    static LeaderBoardsCtrl() { UnityEngine.Host.resetActions += Calls.Clear; }

    public static void Init() { Calls.Add("Init"); }
    public static void ReportScore(int score, string leaderboardId) { Calls.Add("ReportScore " + score + " " + leaderboardId); }
    public static void ReportAchievements(string[] achievementIds) { Calls.Add("ReportAchievements " + string.Join(",", achievementIds)); }
    public static void ShowAchievments() { Calls.Add("ShowAchievments"); }
    public static void ShowLeaderboard(string leaderboardId, bool doOpenDirectly) { Calls.Add("ShowLeaderboard " + leaderboardId + " " + doOpenDirectly); }
}
