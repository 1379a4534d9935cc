using System.Collections.Generic;

namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// The result of a session: its bests, wet or dry, and its leaderboard lines.
    /// </summary>
    public class Sessionresult
    {
        public int ID { get; set; }
        public int type { get; set; }
        public int bestlap { get; set; }
        public int bestSplit1 { get; set; }
        public int bestSplit2 { get; set; }
        public int bestSplit3 { get; set; }
        public int isWetSession { get; set; }
        public List<Leaderboardline> leaderboardlines { get; set; }
    }
}
