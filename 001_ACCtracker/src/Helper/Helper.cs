/*
 * Formats millisecond times as text and computes results over an already loaded Session graph.
 * RankingCorrector changes the session's leaderboard lines in place: it totals each car's
 * penalties, reorders and numbers positions, marks DNF lines and ranks best laps. The lookup
 * methods find the quickest valid lap or split per car model, per driver or per session. Car-model
 * lookups reach a lap's car through GetLapCar. Each lookup catches any exception and returns null
 * or Int32.MaxValue as its "none" value. Nothing is shared between calls.
 */
using ACCtracker.Models.Tables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ACCtracker.Helper
{
    public static class Helper
    {
        #region Time
        /// <summary>
        /// Example: 83456 gives 01:23:456, or 83:456s with getSeconds. 3723000 gives 01h:02:03:000,
        /// with days folded into the hour count.
        /// </summary>
        public static String GetStringTime(int time, Boolean getSeconds = false)
        {
            // Negative times and anything over one week, counted in whole seconds, come back as
            // N/A.
            if (time < 0 || time / 1000 > (60 * 60 * 24 * 7))
            {
                return "N/A";
            }

            int d = TimeSpan.FromMilliseconds(time).Days;
            int h = TimeSpan.FromMilliseconds(time).Hours;
            int m = TimeSpan.FromMilliseconds(time).Minutes;
            int s = TimeSpan.FromMilliseconds(time).Seconds;
            int ms = TimeSpan.FromMilliseconds(time).Milliseconds;

            if (getSeconds)
            {
                // Milliseconds are appended only when non-zero, so 83000 becomes 83s.
                return (time / 1000).ToString("###0") + (ms > 0 ? ms.ToString(":000") : "") + "s";
            }

            return (d * 24 + h > 0 ? (d * 24 + h).ToString("#00h:") : "") + m.ToString("00") + s.ToString(":00") + ms.ToString(":000");
        }
        #endregion

        #region Data
        /// <summary>
        /// Works in place and returns the same session object. Lines, their car and timing, and the
        /// penalties must already be loaded.
        /// </summary>
        public static Session RankingCorrector(Session session)
        {
            // Penalty values are converted from seconds to milliseconds so they add directly to
            // totalTime. A car without penalties gets 0.
            foreach (Leaderboardline line in session.sessionresult.leaderboardlines)
            {
                //Full penalty time
                line.timing.penaltyTime = session.penalties.Where(p => p.ACCcarId == line.car.ACCcarId).Sum(p => p.penaltyValue * 1000);
            }

            int pos = 0;
            int lastTime = 0;

            // More laps rank first, and equal lap counts rank by total time plus penalties.
            foreach (Leaderboardline line in session.sessionresult.leaderboardlines.OrderByDescending(l => l.timing.lapCount).ThenBy(l => l.timing.totalTime + l.timing.penaltyTime))
            {
                if (line.rankingStatus == RankingStatus.key("DSQ"))
                {
                    // Disqualified lines get the largest position, so they sort after every other
                    // line.
                    line.position = Int32.MaxValue;
                }
                else if (line.timing.totalTime + line.timing.penaltyTime < lastTime || line.timing.totalTime == Int32.MaxValue)
                {
                    // After the leader, a smaller adjusted time means fewer laps. For example, a
                    // leader on 20 laps at 3,600,000 ms and a car on 5 laps at 900,000 ms: the
                    // second car becomes DNF, one place above disqualified lines.
                    line.position = Int32.MaxValue - 1;
                    line.rankingStatus = RankingStatus.key("DNF");
                }
                else
                {
                    line.position = ++pos;

                    // Only the winner's adjusted time becomes the reference. Before that, lastTime
                    // is 0, so no line can fall under it.
                    if (line.position == 1)
                    {
                        lastTime = line.timing.totalTime + line.timing.penaltyTime;
                    }
                }
            }

            // Holds the best laps of all non-disqualified lines, ascending, DNF lines included.
            List<int> bestLaps = new List<int>();

            foreach (Leaderboardline line in session.sessionresult.leaderboardlines.Where(l => l.rankingStatus != RankingStatus.key("DSQ")).OrderBy(l => l.timing.bestLap))
            {
                bestLaps.Add(line.timing.bestLap);
            }

            foreach (Leaderboardline line in session.sessionresult.leaderboardlines.Where(l => l.rankingStatus != RankingStatus.key("DSQ")))
            {
                // IndexOf returns the first match, so equal best laps share a rank: 90000, 90000
                // and 91000 give 1, 1 and 3.
                line.timing.raceBestLapRank = bestLaps.IndexOf(line.timing.bestLap) + 1;
            }

            return session;
        }

        /// <summary>
        /// Picks the quickest valid lap of any car sharing the given car's model, not only that
        /// car. Returns null when there is no such lap, or when a lap's car is missing from the
        /// leaderboard, because GetLapCar then returns null and reading carModel throws.
        /// </summary>
        public static Lap GetCarSessionBestLap(Session session, Car car)
        {
            try
            {
                return session.laps.First(l => l.ID == session.laps.Where(b => b.isValidForBest && GetLapCar(session.sessionresult.leaderboardlines, b).carModel == car.carModel).OrderBy(e => e.laptime).First().ID);
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Returns the quickest valid first split among cars of this model, or Int32.MaxValue when
        /// none is found, so the fallback never beats a real split.
        /// </summary>
        public static int GetCarSessionBestSplit1(Session session, Car car)
        {
            try
            {
                return session.laps.Where(l => l.isValidForBest && GetLapCar(session.sessionresult.leaderboardlines, l).carModel == car.carModel).OrderBy(l => l.split1).First().split1;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Same as the first-split lookup, for the second split.
        /// </summary>
        public static int GetCarSessionBestSplit2(Session session, Car car)
        {
            try
            {
                return session.laps.Where(l => l.isValidForBest && GetLapCar(session.sessionresult.leaderboardlines, l).carModel == car.carModel).OrderBy(l => l.split2).First().split2;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Same as the first-split lookup, for the third split.
        /// </summary>
        public static int GetCarSessionBestSplit3(Session session, Car car)
        {
            try
            {
                return session.laps.Where(l => l.isValidForBest && GetLapCar(session.sessionresult.leaderboardlines, l).carModel == car.carModel).OrderBy(l => l.split3).First().split3;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Matches laps by driverIndex alone and returns null when the driver has no valid lap.
        /// </summary>
        public static Lap GetDriverBestLap(IList<Lap> laps, Driver driver)
        {
            try
            {
                return laps.First(l => l.ID == laps.Where(b => b.isValidForBest && b.driverIndex == driver.driverIndex).OrderBy(e => e.laptime).First().ID);
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Int32.MaxValue means the driver has no valid lap.
        /// </summary>
        public static int GetDriverBestSplit1(IList<Lap> laps, Driver driver)
        {
            try
            {
                return laps.Where(l => l.isValidForBest && l.driverIndex == driver.driverIndex).OrderBy(l => l.split1).First().split1;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }

        public static int GetDriverBestSplit2(IList<Lap> laps, Driver driver)
        {
            try
            {
                return laps.Where(l => l.isValidForBest && l.driverIndex == driver.driverIndex).OrderBy(l => l.split2).First().split2;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }

        public static int GetDriverBestSplit3(IList<Lap> laps, Driver driver)
        {
            try
            {
                return laps.Where(l => l.isValidForBest && l.driverIndex == driver.driverIndex).OrderBy(l => l.split3).First().split3;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Maps a lap to its car through the first leaderboard line with the same ACCcarId, and
        /// returns null when none matches.
        /// </summary>
        public static Car GetLapCar(IList<Leaderboardline> leaderboardlines, Lap lap)
        {
            try
            {
                return leaderboardlines.First(l => l.car.ACCcarId == lap.ACCcarId).car;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// The inner query finds the quickest valid lap's ID, and the outer query returns the lap
        /// with that ID from the same list.
        /// </summary>
        public static Lap GetSessionBestLap(IList<Lap> laps)
        {
            try
            {
                return laps.First(l => l.ID == laps.Where(b => b.isValidForBest).OrderBy(e => e.laptime).First().ID);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Session-wide split lookups return Int32.MaxValue when no lap is valid.
        /// </summary>
        public static int GetSessionBestSplit1(IList<Lap> laps)
        {
            try
            {
                return laps.Where(l => l.isValidForBest).OrderBy(l => l.split1).First().split1;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }

        public static int GetSessionBestSplit2(IList<Lap> laps)
        {
            try
            {
                return laps.Where(l => l.isValidForBest).OrderBy(l => l.split2).First().split2;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }

        public static int GetSessionBestSplit3(IList<Lap> laps)
        {
            try
            {
                return laps.Where(l => l.isValidForBest).OrderBy(l => l.split3).First().split3;
            }
            catch (Exception)
            {

                return Int32.MaxValue;
            }
        }
        #endregion
    }
}
