namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// One lap of a session; lapNumber counts from 1 per car.
    /// </summary>
    public class Lap
    {
        public int ID { get; set; }
        public int SessionID { get; set; }
        public int ACCcarId { get; set; }
        public int driverIndex { get; set; }
        public int laptime { get; set; }
        public bool isValidForBest { get; set; }
        public int split1 { get; set; }
        public int split2 { get; set; }
        public int split3 { get; set; }
        public int lapNumber { get; set; }
    }
}
