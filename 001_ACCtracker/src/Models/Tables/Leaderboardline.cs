namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// One line of a session result: the car, its current driver and timing, its position and its
    /// ranking status (see RankingStatus).
    /// </summary>
    public class Leaderboardline
    {
        public int ID { get; set; }
        public Car car { get; set; }
        public Currentdriver currentdriver { get; set; }
        public int currentDriverIndex { get; set; }
        public Timing timing { get; set; }
        public int missingMandatoryPitstop { get; set; }
        public int driverTotalTime1 { get; set; }
        public int driverTotalTime2 { get; set; }
        public int driverTotalTime3 { get; set; }
        public int penaltiesCounter { get; set; }
        public int position { get; set; }
        public int rankingStatus { get; set; }
    }
}
