using System.Collections.Generic;

namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// Values stored in Leaderboardline.rankingStatus. A ranked line keeps 0, the column's default.
    /// </summary>
    public static class RankingStatus
    {
        private static readonly Dictionary<string, int> keys = new Dictionary<string, int>()
        {
            { "DNF", 1 },
            { "DSQ", 2 }
        };

        /// <summary>
        /// The stored value of a status name ("DNF" or "DSQ"); any other name gives 0.
        /// </summary>
        public static int key(string status)
        {
            return keys.TryGetValue(status, out int value) ? value : 0;
        }
    }
}
