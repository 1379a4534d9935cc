namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// A penalty of a session; penaltyTYPE is 0 for one given in the session and 1 for a
    /// post-race one.
    /// </summary>
    public class Penalty
    {
        public int ID { get; set; }
        public int SessionID { get; set; }
        public int ACCcarId { get; set; }
        public int driverIndex { get; set; }
        public string reason { get; set; }
        public string penalty { get; set; }
        public int penaltyValue { get; set; }
        public int violationInLap { get; set; }
        public int clearedInLap { get; set; }
        public int penaltyTYPE { get; set; }
    }
}
