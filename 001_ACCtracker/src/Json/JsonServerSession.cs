/*
 * Reads a result file from disk and maps its JSON onto the nested classes below, whose property
 * names follow the file's keys. The constructor first reads the text, trying again after any
 * exception. It then deserializes the text with Newtonsoft.Json. Any failure is written to the
 * console and leaves session null, which is how a caller tells a skipped file from a parsed one.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Threading;


namespace ACCtracker.Json
{
    /// <summary>
    /// A result file as the game server writes it (UTF-16 LE JSON), read and parsed once by the
    /// constructor.
    /// </summary>
    public class JsonServerSession
    {


        /// <summary>
        /// Root object of a result file. A key absent from the file leaves its property at the
        /// default: null for strings and arrays, 0 for numbers.
        /// </summary>
        public class Session
        {
            public string sessionType { get; set; }
            public string trackName { get; set; }
            public int sessionIndex { get; set; }
            public int raceWeekendIndex { get; set; }
            public string metaData { get; set; }
            public string serverName { get; set; }
            // A JSON file without a session result is not a result file, so parsing it fails.
            [JsonProperty(Required = Required.Always)]
            public Sessionresult sessionResult { get; set; }
            public Lap[] laps { get; set; }
            public Penalty[] penalties { get; set; }
            public Post_Race_Penalties[] post_race_penalties { get; set; }
        }

        public class Sessionresult
        {
            public int bestlap { get; set; }
            public int[] bestSplits { get; set; }
            public int isWetSession { get; set; }
            public int type { get; set; }
            public Leaderboardline[] leaderBoardLines { get; set; }
        }

        public class Leaderboardline
        {
            public Car car { get; set; }
            public Driver currentDriver { get; set; }
            public int currentDriverIndex { get; set; }
            public Timing timing { get; set; }
            public int missingMandatoryPitstop { get; set; }
            public float[] driverTotalTimes { get; set; }
        }

        public class Car
        {
            public int carId { get; set; }
            public int raceNumber { get; set; }
            public int carModel { get; set; }
            public int cupCategory { get; set; }
            public string teamName { get; set; }
            public int nationality { get; set; }
            public int carGuid { get; set; }
            public int teamGuid { get; set; }
            public Driver[] drivers { get; set; }
        }

        public class Driver
        {
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string shortName { get; set; }
            public string playerId { get; set; }
        }

        public class Timing
        {
            public int lastLap { get; set; }
            public int[] lastSplits { get; set; }
            public int bestLap { get; set; }
            public int[] bestSplits { get; set; }
            public int totalTime { get; set; }
            public int lapCount { get; set; }
            public long lastSplitId { get; set; }
        }

        public class Lap
        {
            public int carId { get; set; }
            public int driverIndex { get; set; }
            public int laptime { get; set; }
            public bool isValidForBest { get; set; }
            public int[] splits { get; set; }
        }

        public class Penalty
        {
            public int carId { get; set; }
            public int driverIndex { get; set; }
            public string reason { get; set; }
            public string penalty { get; set; }
            public int penaltyValue { get; set; }
            public int violationInLap { get; set; }
            public int clearedInLap { get; set; }
        }

        /// <summary>
        /// Adds no members, because entries of post_race_penalties carry the same keys as those of
        /// penalties.
        /// </summary>
        public class Post_Race_Penalties : Penalty
        {
        }

        /// <summary>
        /// Null when the read or the parse failed. It has no setter, so only the constructor
        /// assigns it.
        /// </summary>
        public JsonServerSession.Session session { get; }

        /// <summary>
        /// Runs on the calling thread and blocks it. A path that keeps failing costs nine waits of
        /// 500 ms, about 4.5 seconds, before the constructor gives up.
        /// </summary>
        public JsonServerSession(string path)
        {

            // Stays null unless a read succeeds.
            string jsondata = null;

            bool success = false;
            int errorCount = 0;
            // Up to ten tries half a second apart, as the game server may still be writing the
            // file when it is first seen.
            while (!success && errorCount++ <= 10)
            {
                try
                {
                    // The game server writes its result files in UTF-16 LE.
                    jsondata = File.ReadAllText(path, Encoding.Unicode);
                    success = true;
                }
                catch (Exception e)
                {
                    // errorCount is raised in the loop condition before each try, so it reads 1 at
                    // the first failure and 10 at the tenth. This return, not the condition's <=
                    // 10, is what ends a run of failures.
                    if (errorCount == 10)
                    {
                        Console.WriteLine("Error reading " + path + ": " + e.Message);
                        // session stays null, so the file is skipped.
                        return;
                    }
                    else
                        Thread.Sleep(500);
                }
            }

            if (jsondata != null)
            {
                try
                {
                    // A missing sessionResult raises JsonSerializationException, and text that is
                    // not JSON raises JsonReaderException. Both derive from JsonException and are
                    // caught below; other exception types are not caught here.
                    session = JsonConvert.DeserializeObject<JsonServerSession.Session>(jsondata);
                }
                catch (JsonException e)
                {
                    // session is left null here too, so the caller treats this file like one that
                    // could not be read.
                    Console.WriteLine("Skipped " + path + ", not a result file: " + e.Message);
                }
            }


        }
    }

}
