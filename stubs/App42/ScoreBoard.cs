// Stand-in for the App42 cloud score board (a game's server): an in-memory board the host fills.
// Queries answer synchronously through the callback, best scores first, one per user; a game with
// no scores in range answers through OnException, as the service does.
using System;
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class ServiceAPI
    {
        public ServiceAPI(string apiKey, string secretKey) { }
        public ScoreBoardService BuildScoreBoardService() { return new ScoreBoardService(); }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class Game
    {
        public class Score
        {
            internal string userName;
            internal double value;
            internal DateTime createdOn;
            public double GetValue() { return value; }
            public string GetUserName() { return userName; }
        }

        readonly IList<Score> scores;
        internal Game(IList<Score> scores) { this.scores = scores; }
        public IList<Score> GetScoreList() { return scores; }
    }

    public class ScoreBoardService
    {
        static readonly List<(string game, Game.Score score)> board = new List<(string, Game.Score)>();
        static ScoreBoardService() { UnityEngine.Host.resetActions += board.Clear; }

        /// <summary>The host's part: a score saved to the board.</summary>
        public static void Add(string gameName, string userName, double value, DateTime createdOnUtc)
        {
            board.Add((gameName, new Game.Score { userName = userName, value = value, createdOn = createdOnUtc }));
        }

        public void GetTopNRankings(string gameName, int max, App42CallBack callBack)
        {
            Answer(gameName, DateTime.MinValue, DateTime.MaxValue, max, callBack);
        }

        public void GetTopNRankers(string gameName, DateTime startDate, DateTime endDate, int max, App42CallBack callBack)
        {
            Answer(gameName, startDate, endDate, max, callBack);
        }

        static void Answer(string gameName, DateTime start, DateTime end, int max, App42CallBack callBack)
        {
            var best = board.Where(e => e.game == gameName && e.score.createdOn >= start && e.score.createdOn < end)
                .Select(e => e.score).GroupBy(s => s.userName).Select(g => g.OrderByDescending(s => s.value).First())
                .OrderByDescending(s => s.value).Take(max).ToList();
            if (best.Count == 0) callBack.OnException(new Exception("No scores found for game " + gameName));
            else callBack.OnSuccess(new Game(best));
        }
    }
}
