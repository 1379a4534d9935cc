using System.Collections.Generic;

namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// A car of one leaderboard line, with its drivers in file order.
    /// </summary>
    public class Car
    {
        public int ID { get; set; }
        public int ACCcarId { get; set; }
        public int raceNumber { get; set; }
        public int carModel { get; set; }
        public int cupCategory { get; set; }
        public string teamName { get; set; }
        public int nationality { get; set; }
        public int carGuid { get; set; }
        public int teamGuid { get; set; }
        public List<Driver> drivers { get; set; }
    }
}
