/*
 * Feeds sample result files from stubs/ through FeedData.Feed, then queries the stored rows. The
 * tests check that a race is stored once with its positions, penalties and laps, and that files
 * which are not result files, or cannot be saved, are passed over without stopping the files after
 * them. The constructor and Dispose give each test its own database in the static
 * Context.feedContext, so every test starts from an empty schema.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using ACCtracker.Data;
using ACCtracker.Models.Tables;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace ACCtracker.Tests
{
    /// <summary>
    /// FeedData.Feed on the feed context as Program sets it up: an in-memory SQLite database held
    /// open, migrated before the first file.
    /// </summary>
    public class FeedDataTests : IDisposable
    {
        public FeedDataTests()
        {
            // The GUID names a separate in-memory database per test instance, and xUnit builds a
            // new instance for each test.
            var options = new DbContextOptionsBuilder<ACCtrackerContext>()
                .UseSqlite("Data Source=" + Guid.NewGuid().ToString("N") + ";Mode=Memory;Cache=Shared").Options;
            Context.feedContext = new ACCtrackerContext(options);
            // An in-memory SQLite database exists only while a connection to it is open, so this
            // connection keeps it alive across the Feed calls.
            Context.feedContext.Database.OpenConnection();
            // Migrate relies on the connection opened above; without it, the schema would go to a
            // database that vanishes once Migrate closes its own connection.
            Context.feedContext.Database.Migrate();
        }

        public void Dispose()
        {
            // Disposing the context releases the held connection, and with it the in-memory
            // database.
            Context.feedContext.Dispose();
            Context.feedContext = null;
        }

        [Fact]
        public void A_race_is_stored_once_and_ranked()
        {
            string race = Path.Combine(ServerProcess.Stubs, "201108_190000_R.json");
            FeedData.Feed(race);
            // The second Feed of the same file must add nothing, which Single below checks.
            FeedData.Feed(race);

            var session = Context.feedContext.Session
                .Include(s => s.sessionresult).ThenInclude(r => r.leaderboardlines).ThenInclude(l => l.car)
                .Include(s => s.sessionresult).ThenInclude(r => r.leaderboardlines).ThenInclude(l => l.timing)
                .Include(s => s.laps).Include(s => s.penalties)
                .Single();
            // The stored date comes from the file name: 201108_190000 gives 8 November 2020,
            // 19:00:00.
            Assert.Equal(new DateTime(2020, 11, 8, 19, 0, 0), session.sessionDate);

            // Keyed by race number; ToDictionary would throw if two lines shared one.
            var lines = session.sessionresult.leaderboardlines.ToDictionary(l => l.car.raceNumber);
            Assert.Equal(1, lines[7].position);
            Assert.Equal(2, lines[12].position);
            // Penalty time is in milliseconds, so 3000 is three seconds.
            Assert.Equal(3000, lines[12].timing.penaltyTime);
            Assert.Equal(RankingStatus.key("DNF"), lines[88].rankingStatus);
            Assert.Equal(RankingStatus.key("DSQ"), lines[33].rankingStatus);
            Assert.Equal(1, lines[33].penaltiesCounter);

            Assert.Equal(new[] { 0, 1 }, session.penalties.Select(p => p.penaltyTYPE).OrderBy(t => t));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, session.laps.Where(l => l.ACCcarId == 1001).Select(l => l.lapNumber).OrderBy(n => n));
            // These are the laps of the one stored session; a second stored copy of the race would
            // show up here as more laps.
            Assert.Equal(17, session.laps.Count);
        }

        /// <summary>The sample race, changed by edit, written as the game server writes it.</summary>
        private static string EditedRace(Action<JsonNode> edit)
        {
            // Read as UTF-16 LE, and written back the same way below, like the game server's
            // files.
            var race = JsonNode.Parse(File.ReadAllText(Path.Combine(ServerProcess.Stubs, "201108_190000_R.json"), Encoding.Unicode));
            edit(race);
            // A fresh folder keeps the stub's file name, which the stored date comes from, without
            // overwriting the stub.
            string path = Path.Combine(ServerProcess.NewTempDir(), "201108_190000_R.json");
            File.WriteAllText(path, race.ToJsonString(), Encoding.Unicode);
            return path;
        }

        [Fact]
        public void A_penalty_for_a_car_off_the_leaderboard_is_stored_without_stopping_the_file()
        {
            FeedData.Feed(EditedRace(race =>
            {
                // Car 9999 is on no leaderboard line of the sample race.
                race["penalties"].AsArray().Add(JsonNode.Parse("{\"reason\":\"Cutting\",\"penalty\":\"DriveThrough\",\"penaltyValue\":3,\"violationInLap\":1,\"clearedInLap\":2,\"carId\":9999,\"driverIndex\":0}"));
                race["post_race_penalties"].AsArray().Add(JsonNode.Parse("{\"reason\":\"Cutting\",\"penalty\":\"Disqualified\",\"penaltyValue\":0,\"violationInLap\":3,\"clearedInLap\":0,\"carId\":9999,\"driverIndex\":0}"));
            }));

            var session = Context.feedContext.Session.Include(s => s.penalties)
                .Include(s => s.sessionresult).ThenInclude(r => r.leaderboardlines).Single();
            // The sample's two penalties plus the two added ones, so penalties of a car off the
            // leaderboard are still stored.
            Assert.Equal(4, session.penalties.Count);
            // Only the sample's two penalties are counted on leaderboard lines, since car 9999 has
            // no line.
            Assert.Equal(2, session.sessionresult.leaderboardlines.Sum(l => l.penaltiesCounter));
        }

        [Fact]
        public void A_session_that_cannot_be_saved_does_not_stop_the_next_files()
        {
            // Two servers that name a file alike break this unique index, as a constraint would.
            Context.feedContext.Database.ExecuteSqlRaw("CREATE UNIQUE INDEX IX_Session_FileName ON Session (sessionJsonFileName)");
            FeedData.Feed(Path.Combine(ServerProcess.Stubs, "201108_190000_R.json"));
            // Same file name as the first race but in another folder, so its insert breaks the
            // index.
            FeedData.Feed(EditedRace(race => race["serverName"] = "Other server"));
            // Fed after the failed save, this qualifying session must still be stored.
            FeedData.Feed(Path.Combine(ServerProcess.Stubs, "201108_180000_Q.json"));

            // One R from the first file and the Q; the rejected copy left no row.
            Assert.Equal(new[] { "Q", "R" }, Context.feedContext.Session.AsNoTracking().Select(s => s.sessionType).OrderBy(t => t).ToArray());
        }

        [Fact]
        public void A_file_that_is_not_a_result_file_is_skipped()
        {
            string dir = ServerProcess.NewTempDir();
            string text = Path.Combine(dir, "notes.txt");
            // Written in UTF-8 but read as UTF-16 LE, so the text does not parse as JSON.
            File.WriteAllText(text, "not json");
            string otherJson = Path.Combine(dir, "entrylist.json");
            // Valid JSON without a sessionResult key, so the required property fails the parse.
            File.WriteAllText(otherJson, "{ \"entries\": [] }", System.Text.Encoding.Unicode);

            FeedData.Feed(text);
            FeedData.Feed(otherJson);
            FeedData.Feed(Path.Combine(ServerProcess.Stubs, "201108_180000_Q.json"));

            var session = Context.feedContext.Session.Include(s => s.sessionresult).ThenInclude(r => r.leaderboardlines).Single();
            Assert.Equal("Q", session.sessionType);
            // Other sessions than races keep the file's order.
            Assert.Equal(new[] { 1, 2, 3, 4 }, session.sessionresult.leaderboardlines.Select(l => l.position).OrderBy(p => p));
            // 0 is the ranked default, since no line here is DNF or DSQ.
            Assert.All(session.sessionresult.leaderboardlines, l => Assert.Equal(0, l.rankingStatus));
        }
    }
}
