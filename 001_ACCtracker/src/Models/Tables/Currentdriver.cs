namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// The driver who was in the car of a leaderboard line when the session ended.
    /// </summary>
    public class Currentdriver
    {
        public int ID { get; set; }
        public string shortName { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string playerId { get; set; }
    }
}
