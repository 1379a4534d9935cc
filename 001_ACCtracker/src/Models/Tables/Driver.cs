namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// One driver of a car; driverIndex is the index that laps and penalties carry.
    /// </summary>
    public class Driver
    {
        public int ID { get; set; }
        public Car car { get; set; }
        public int driverIndex { get; set; }
        public string shortName { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string playerId { get; set; }
    }
}
