namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// The timing of a leaderboard line, in milliseconds; penaltyTime and raceBestLapRank are
    /// filled by Helper.RankingCorrector.
    /// </summary>
    public class Timing
    {
        public int ID { get; set; }
        public int lastLap { get; set; }
        public int lastSplit1 { get; set; }
        public int lastSplit2 { get; set; }
        public int lastSplit3 { get; set; }
        public int bestLap { get; set; }
        public int bestSplit1 { get; set; }
        public int bestSplit2 { get; set; }
        public int bestSplit3 { get; set; }
        public int totalTime { get; set; }
        public int lapCount { get; set; }
        public long lastSplitId { get; set; }
        public int penaltyTime { get; set; }
        public int raceBestLapRank { get; set; }
    }
}
