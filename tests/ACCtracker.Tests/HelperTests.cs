/*
 * Checks the static Helper methods on hand-built table objects, with no database. The tests cover
 * time formatting, the positions, statuses and best-lap ranks that RankingCorrector sets, and the
 * best lap and split lookups over a session, a car model or a driver. The Line and Lap builders
 * fill just the fields the tests vary.
 */
using System;
using System.Collections.Generic;
using ACCtracker.Models.Tables;
using Xunit;
using static ACCtracker.Helper.Helper;

namespace ACCtracker.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// -1 and 605,000,000 both give N/A. 83456 ms is 1 min 23 s 456 ms. 3,723,004 ms is 1 h 2
        /// min 3 s 4 ms, shown with an h. 90,000,000 ms shows as 25h, so hours do not wrap at 24.
        /// With getSeconds the minutes fold into 83 seconds, and zero milliseconds are dropped.
        /// </summary>
        [Theory]
        [InlineData(-1, false, "N/A")]
        [InlineData(605_000_000, false, "N/A")]
        [InlineData(83456, false, "01:23:456")]
        [InlineData(3723004, false, "01h:02:03:004")]
        [InlineData(90_000_000, false, "25h:00:00:000")]
        [InlineData(83456, true, "83:456s")]
        [InlineData(83000, true, "83s")]
        public void GetStringTime_formats_milliseconds(int time, bool getSeconds, string expected)
        {
            Assert.Equal(expected, GetStringTime(time, getSeconds));
        }

        /// <summary>
        /// carModel is carId % 2, so odd ids share model 1 and even ids model 0.
        /// </summary>
        private static Leaderboardline Line(int carId, int laps, int totalTime, int bestLap, int status = 0) => new Leaderboardline
        {
            car = new Car { ACCcarId = carId, carModel = carId % 2 },
            timing = new Timing { lapCount = laps, totalTime = totalTime, bestLap = bestLap },
            rankingStatus = status
        };

        [Fact]
        public void RankingCorrector_ranks_DNF_DSQ_and_shared_best_laps()
        {
            // Car 1 has no laps and an int.MaxValue total and best lap, which RankingCorrector
            // turns into DNF; car 2 starts as DSQ.
            var session = new Session
            {
                sessionresult = new Sessionresult
                {
                    leaderboardlines = new List<Leaderboardline>
                    {
                        Line(1, 0, int.MaxValue, int.MaxValue),
                        Line(2, 10, 1_000_000, 89_000, RankingStatus.key("DSQ")),
                        Line(3, 10, 1_001_000, 90_000),
                        Line(4, 10, 1_000_500, 90_000),
                        Line(5, 9, 1_010_000, 91_000)
                    }
                },
                penalties = new List<Penalty> { new Penalty { ACCcarId = 4, penaltyValue = 1 } }
            };

            // The list keeps its input order, so each expected array reads car 1 to car 5. DNF car
            // 1 gets int.MaxValue - 1 and DSQ car 2 gets int.MaxValue, below every ranked line,
            // and car 1's int.MaxValue best lap still takes rank 4.
            var lines = RankingCorrector(session).sessionresult.leaderboardlines;

            // Car 4's penalty puts it behind car 3; a lap down comes after both.
            Assert.Equal(new[] { int.MaxValue - 1, int.MaxValue, 1, 2, 3 }, lines.ConvertAll(l => l.position));
            Assert.Equal(RankingStatus.key("DNF"), lines[0].rankingStatus);
            // Equal best laps share a rank and the next rank is skipped; DSQ is left out.
            Assert.Equal(new[] { 4, 0, 1, 1, 3 }, lines.ConvertAll(l => l.timing.raceBestLapRank));
        }

        /// <summary>
        /// split2 is laptime minus split1 and split3 is 0, so the splits add up to the lap time.
        /// </summary>
        private static Lap Lap(int id, int carId, int driverIndex, int laptime, bool valid, int split1) => new Lap
        {
            ID = id, ACCcarId = carId, driverIndex = driverIndex, laptime = laptime, isValidForBest = valid,
            split1 = split1, split2 = laptime - split1, split3 = 0
        };

        [Fact]
        public void Best_laps_count_only_valid_laps_of_the_session_car_model_or_driver()
        {
            var session = new Session
            {
                sessionresult = new Sessionresult { leaderboardlines = new List<Leaderboardline> { Line(1, 3, 0, 0), Line(3, 2, 0, 0), Line(2, 2, 0, 0) } },
                laps = new List<Lap>
                {
                    Lap(1, 1, 0, 100_000, false, 30_000),
                    Lap(2, 1, 1, 102_000, true, 33_000),
                    Lap(3, 1, 0, 103_000, true, 31_000),
                    Lap(4, 3, 0, 101_000, true, 34_000),
                    Lap(5, 2, 0, 99_000, true, 32_000)
                }
            };
            var car1 = session.sessionresult.leaderboardlines[0].car;

            // Laps 2 to 5 are valid, and lap 5 at 99,000 is the fastest of them.
            Assert.Equal(5, GetSessionBestLap(session.laps).ID);
            // Invalid lap 1's 30,000 split is ignored, leaving lap 3's 31,000.
            Assert.Equal(31_000, GetSessionBestSplit1(session.laps));
            // Cars 1 and 3 share a model, so car 3's lap is the best of car 1's model.
            Assert.Equal(4, GetCarSessionBestLap(session, car1).ID);
            Assert.Equal(31_000, GetCarSessionBestSplit1(session, car1));
            var car1Laps = session.laps.FindAll(l => l.ACCcarId == 1);
            // Driver 0 of car 1 has laps 1 and 3; lap 1 is invalid, so lap 3 is the best.
            Assert.Equal(3, GetDriverBestLap(car1Laps, new Driver { driverIndex = 0 }).ID);
            // Driver 1's only lap is lap 2, with a first split of 33,000.
            Assert.Equal(33_000, GetDriverBestSplit1(car1Laps, new Driver { driverIndex = 1 }));
        }

        [Fact]
        public void Best_laps_without_a_valid_lap_are_missing()
        {
            var laps = new List<Lap> { Lap(1, 1, 0, 100_000, false, 30_000) };
            var session = new Session { sessionresult = new Sessionresult { leaderboardlines = new List<Leaderboardline>() }, laps = laps };

            // With no valid lap, lap lookups give null and split lookups give int.MaxValue.
            Assert.Null(GetSessionBestLap(laps));
            Assert.Equal(int.MaxValue, GetSessionBestSplit2(laps));
            Assert.Null(GetDriverBestLap(laps, new Driver { driverIndex = 0 }));
            Assert.Equal(int.MaxValue, GetDriverBestSplit3(laps, new Driver { driverIndex = 0 }));
            // A lap whose car is not on the leaderboard finds no car.
            Assert.Null(GetLapCar(session.sessionresult.leaderboardlines, laps[0]));
            // A new Car has model 0, and with no valid lap its split is int.MaxValue.
            Assert.Equal(int.MaxValue, GetCarSessionBestSplit3(session, new Car()));
        }
    }
}
