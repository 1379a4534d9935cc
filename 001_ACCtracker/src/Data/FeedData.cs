/*
 * Polls a shared list of JSON result file paths and turns each file into a stored session. Each
 * session carries its result, leaderboard lines, cars, drivers, laps and penalties. PollingFeed
 * works through the list from the front, calling Feed for each path, then sleeps five seconds
 * before looking again. Feed returns early if the shared feed context is unset or the file yields
 * no session, and it skips files already stored under the same file name and server name. It
 * retries both the duplicate check and the save up to ten times, one second apart, and sends race
 * sessions through a ranking corrector before adding them.
 */
using ACCtracker.Helper;
using ACCtracker.Json;
using ACCtracker.Models.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ACCtracker.Data
{
    public static class FeedData
    {
        /// <summary>
        /// Paths waiting to be fed. In this file it is only read and trimmed from the front by
        /// PollingFeed, and it must be assigned before PollingFeed runs because its Count is read
        /// directly.
        /// </summary>
        public static List<string> jsonToProcess;

        /// <summary>
        /// Loops forever and so blocks the calling thread. Each pass feeds every queued path in
        /// order, and the thread sleeps only once the list is empty.
        /// </summary>
        public static void PollingFeed()
        {
            while (true)
            {
                while (jsonToProcess.Count > 0)
                {
                    Feed(jsonToProcess.First());
                    // The path is removed only after Feed returns, so it stays at the head of the
                    // list while it is being processed.
                    jsonToProcess.Remove(jsonToProcess.First());
                    GC.Collect();
                }
                Thread.Sleep(5000);
            }
        }

        public static void Feed(string path)
        {
            // With no context there is nothing to write to. The file is dropped without a message,
            // and PollingFeed still removes its path.
            if (Context.feedContext == null) return;
            string filename = System.IO.Path.GetFileName(path);
            JsonServerSession deserializedResult = new JsonServerSession(path);
            if (deserializedResult.session == null) return;
            JsonServerSession.Session jsonSession = deserializedResult.session;

            DateTime sessionDate;
            // The date comes from fixed positions in the file name: characters 0-1 give the year
            // after 2000, then month, day, a skipped separator at 6, hour, minute and second. For
            // example, "230415_201530_R.json" gives 2023-04-15 20:15:30. A name that is too short,
            // not numeric or not a valid date throws, and the current local time is used instead.
            try { sessionDate = new DateTime(Int32.Parse(filename.Substring(0, 2)) + 2000, Int32.Parse(filename.Substring(2, 2)), Int32.Parse(filename.Substring(4, 2)), Int32.Parse(filename.Substring(7, 2)), Int32.Parse(filename.Substring(9, 2)), Int32.Parse(filename.Substring(11, 2))); }
            catch (Exception) { sessionDate = DateTime.Now; }

            // Stays 0 if all ten lookups fail, so a file that could not be checked is then treated
            // as new.
            int sessionCount = 0;

            bool success = false;
            int i = 0;
            // i is pre-incremented, so attempts run 1 to 10. After each failure the loop sleeps
            // one second, except after the tenth, which prints the message instead.
            while (success == false && (++i) <= 10)
            {
                try
                {
                    // A file counts as already stored when both its file name and its server name
                    // match an existing session.
                    sessionCount = Context.feedContext.Session.Count(q => q.sessionJsonFileName.Equals(filename) && q.serverName.Equals(jsonSession.serverName));
                    success = true;
                }
                catch (Exception) { if (i == 10) { Console.WriteLine("An error occurred seeding the DB."); } else Thread.Sleep(1000); }
            }

            if (sessionCount == 0)
            {
                Session session = new Session()
                {
                    sessionJsonFileName = filename,
                    sessionDate = sessionDate,
                    sessionType = jsonSession.sessionType,
                    trackName = jsonSession.trackName,
                    sessionIndex = jsonSession.sessionIndex,
                    raceWeekendIndex = jsonSession.raceWeekendIndex,
                    metaData = jsonSession.metaData,
                    serverName = jsonSession.serverName,
                    laps = new List<Lap>(),
                    penalties = new List<Penalty>()
                };

                // Missing split entries become 0. For example, bestSplits [31000, 42000] stores
                // bestSplit3 as 0, and entries past the third are ignored.
                Sessionresult sessionresult = new Sessionresult()
                {
                    bestlap = deserializedResult.session.sessionResult.bestlap,
                    bestSplit1 = deserializedResult.session.sessionResult.bestSplits.Length > 0 ? deserializedResult.session.sessionResult.bestSplits[0] : 0,
                    bestSplit2 = deserializedResult.session.sessionResult.bestSplits.Length > 1 ? deserializedResult.session.sessionResult.bestSplits[1] : 0,
                    bestSplit3 = deserializedResult.session.sessionResult.bestSplits.Length > 2 ? deserializedResult.session.sessionResult.bestSplits[2] : 0,
                    isWetSession = deserializedResult.session.sessionResult.isWetSession,
                    type = deserializedResult.session.sessionResult.type,
                    leaderboardlines = new List<Leaderboardline>()
                };
                session.sessionresult = sessionresult;

                // Incremented once per leaderboard line, so stored positions follow the JSON order
                // starting at 1, before any ranking correction.
                int position = 0;
                foreach (JsonServerSession.Leaderboardline jsonLine in deserializedResult.session.sessionResult.leaderBoardLines)
                {
                    Car car = new Car()
                    {
                        ACCcarId = jsonLine.car.carId,
                        raceNumber = jsonLine.car.raceNumber,
                        carModel = jsonLine.car.carModel,
                        cupCategory = jsonLine.car.cupCategory,
                        teamName = jsonLine.car.teamName,
                        nationality = jsonLine.car.nationality,
                        carGuid = jsonLine.car.carGuid,
                        teamGuid = jsonLine.car.teamGuid,
                        drivers = new List<Driver>()
                    };

                    // Drivers are numbered from 0 in the order of the car's driver list.
                    int driverIndex = 0;
                    foreach (JsonServerSession.Driver jsonDriver in jsonLine.car.drivers)
                    {
                        Driver driver = new Driver()
                        {
                            firstName = jsonDriver.firstName,
                            lastName = jsonDriver.lastName,
                            shortName = jsonDriver.shortName,
                            playerId = jsonDriver.playerId,
                            driverIndex = driverIndex++
                        };

                        car.drivers.Add(driver);
                    }


                    Currentdriver currentdriver = new Currentdriver()
                    {
                        firstName = jsonLine.currentDriver.firstName,
                        lastName = jsonLine.currentDriver.lastName,
                        shortName = jsonLine.currentDriver.shortName,
                        playerId = jsonLine.currentDriver.playerId
                    };

                    Timing timing = new Timing()
                    {
                        lastLap = jsonLine.timing.lastLap,
                        lastSplit1 = jsonLine.timing.lastSplits.Length > 0 ? jsonLine.timing.lastSplits[0] : 0,
                        lastSplit2 = jsonLine.timing.lastSplits.Length > 1 ? jsonLine.timing.lastSplits[1] : 0,
                        lastSplit3 = jsonLine.timing.lastSplits.Length > 2 ? jsonLine.timing.lastSplits[2] : 0,
                        bestLap = jsonLine.timing.bestLap,
                        bestSplit1 = jsonLine.timing.bestSplits.Length > 0 ? jsonLine.timing.bestSplits[0] : 0,
                        bestSplit2 = jsonLine.timing.bestSplits.Length > 1 ? jsonLine.timing.bestSplits[1] : 0,
                        bestSplit3 = jsonLine.timing.bestSplits.Length > 2 ? jsonLine.timing.bestSplits[2] : 0,
                        totalTime = jsonLine.timing.totalTime,
                        lapCount = jsonLine.timing.lapCount,
                        lastSplitId = jsonLine.timing.lastSplitId
                    };

                    int lapNumber = 0;
                    // Laps are picked per leaderboard car by car ID, so laps of a car missing from
                    // the leaderboard are not stored. lapNumber restarts at 1 for each car and
                    // follows the order in which the laps appear in the JSON.
                    foreach (var jsonLap in deserializedResult.session.laps.Where(l => l.carId == jsonLine.car.carId))
                    {
                        Lap lap = new Lap()
                        {
                            ACCcarId = jsonLap.carId,
                            laptime = jsonLap.laptime,
                            isValidForBest = jsonLap.isValidForBest,
                            split1 = jsonLap.splits.Length > 0 ? jsonLap.splits[0] : 0,
                            split2 = jsonLap.splits.Length > 1 ? jsonLap.splits[1] : 0,
                            split3 = jsonLap.splits.Length > 2 ? jsonLap.splits[2] : 0,
                            driverIndex = jsonLap.driverIndex,
                            lapNumber = ++lapNumber
                        };

                        session.laps.Add(lap);
                    }

                    // Up to three driver total times are cast to Int32 and kept. Missing ones
                    // become 0, and any further entries are dropped.
                    Leaderboardline line = new Leaderboardline()
                    {
                        car = car,
                        currentdriver = currentdriver,
                        currentDriverIndex = jsonLine.currentDriverIndex,
                        timing = timing,
                        missingMandatoryPitstop = jsonLine.missingMandatoryPitstop,
                        driverTotalTime1 = jsonLine.driverTotalTimes.Length > 0 ? (Int32)jsonLine.driverTotalTimes[0] : 0,
                        driverTotalTime2 = jsonLine.driverTotalTimes.Length > 1 ? (Int32)jsonLine.driverTotalTimes[1] : 0,
                        driverTotalTime3 = jsonLine.driverTotalTimes.Length > 2 ? (Int32)jsonLine.driverTotalTimes[2] : 0,
                        position = ++position
                    };

                    sessionresult.leaderboardlines.Add(line);
                }

                // In-session penalties are stored with penaltyTYPE 0. Each one also raises the
                // matching line's penaltiesCounter.
                foreach(JsonServerSession.Penalty pen in deserializedResult.session.penalties)
                {
                    Penalty penalty = new Penalty()
                    {
                        ACCcarId = pen.carId,
                        driverIndex = pen.driverIndex,
                        reason = pen.reason,
                        penalty = pen.penalty,
                        penaltyValue = pen.penaltyValue,
                        violationInLap = pen.violationInLap,
                        clearedInLap = pen.clearedInLap,
                        penaltyTYPE = 0
                    };
                    session.penalties.Add(penalty);

                    // A penalty for a car missing from the leaderboard is stored but counted on no
                    // line.
                    if (!session.sessionresult.leaderboardlines.Any(l => l.car.ACCcarId == penalty.ACCcarId)) continue;
                    session.sessionresult.leaderboardlines.First(l => l.car.ACCcarId == penalty.ACCcarId).penaltiesCounter++;
                    // Only a penalty whose text is exactly "Disqualified" sets the line's ranking
                    // status to the DSQ key. Other penalties only add to the counter.
                    if(penalty.penalty == "Disqualified")
                    {
                        session.sessionresult.leaderboardlines.First(l => l.car.ACCcarId == penalty.ACCcarId).rankingStatus = RankingStatus.key("DSQ");
                    }
                }

                // Post-race penalties are handled the same way but stored with penaltyTYPE 1. A
                // line's penaltiesCounter therefore totals both kinds, and either kind can mark it
                // DSQ.
                foreach (JsonServerSession.Post_Race_Penalties pen in deserializedResult.session.post_race_penalties)
                {
                    Penalty postRacePenalty = new Penalty()
                    {
                        ACCcarId = pen.carId,
                        driverIndex = pen.driverIndex,
                        reason = pen.reason,
                        penalty = pen.penalty,
                        penaltyValue = pen.penaltyValue,
                        violationInLap = pen.violationInLap,
                        clearedInLap = pen.clearedInLap,
                        penaltyTYPE = 1
                    };
                    session.penalties.Add(postRacePenalty);

                    if (!session.sessionresult.leaderboardlines.Any(l => l.car.ACCcarId == postRacePenalty.ACCcarId)) continue;
                    session.sessionresult.leaderboardlines.First(l => l.car.ACCcarId == postRacePenalty.ACCcarId).penaltiesCounter++;
                    if (postRacePenalty.penalty == "Disqualified")
                    {
                        session.sessionresult.leaderboardlines.First(l => l.car.ACCcarId == postRacePenalty.ACCcarId).rankingStatus = RankingStatus.key("DSQ");
                    }
                }
                // Only session types starting with "R" are passed to RankingCorrector. It receives
                // the session with penalty counts and DSQ marks already set, and whatever it
                // returns is what gets added.
                if (session.sessionType.StartsWith("R"))
                {
                    session = Helper.Helper.RankingCorrector(session);
                }

                // Add only stages the session and everything attached to it. Nothing reaches the
                // database until SaveChanges succeeds.
                Context.feedContext.Add(session);

                Boolean result = false;
                i = 0;
                // Up to ten save attempts one second apart; after the last failure the error
                // message is printed and the session is no longer tracked, so later files can
                // still be saved.
                while (result == false && (++i) <= 10)
                {
                    try
                    {
                        Context.feedContext.SaveChanges();
                        result = true;
                        // The confirmation line is printed only after a save succeeds, so a
                        // session that never saves is reported only by the final error message.
                        Console.WriteLine("Added session " + session.serverName + " " + session.sessionType + " " + session.trackName + " " + session.sessionDate.ToString());
                    }
                    catch (Exception e) { if (i == 10) { Console.WriteLine(e.Message); Context.feedContext.ChangeTracker.Clear(); } else Thread.Sleep(1000); }
                }
            }
        }
    }
}
