using System;
using System.Collections.Generic;

namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// One stored result file: the session, its result, its laps and its penalties.
    /// </summary>
    public class Session
    {
        public int ID { get; set; }
        public string sessionJsonFileName { get; set; }
        public DateTime sessionDate { get; set; }
        public string sessionType { get; set; }
        public string trackName { get; set; }
        public int sessionIndex { get; set; }
        public int raceWeekendIndex { get; set; }
        public string metaData { get; set; }
        public string serverName { get; set; }
        public Sessionresult sessionresult { get; set; }
        public List<Lap> laps { get; set; }
        public List<Penalty> penalties { get; set; }
    }
}
