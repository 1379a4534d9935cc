/*
 * Integration tests that start the ACCtracker server as a separate process over a results
 * directory and a home directory, then check its console output and the HTML of its pages.
 * ServerTests share one server, started once by the SampleServer fixture, so those tests can run
 * in any order and only read the stored sessions. WatchAndStorageTests start their own servers for
 * each test because they add files or restart the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ACCtracker.Tests
{
    /// <summary>One server on a copy of stubs/, shared by the page tests.</summary>
    public sealed class SampleServer : IDisposable
    {
        /// <summary>
        /// The Brand setting is passed as a command-line argument, and the home page test expects
        /// it back as the page heading.
        /// </summary>
        public ServerProcess Server { get; } = new ServerProcess(ServerProcess.CopyOfStubs(), ServerProcess.NewTempDir(),
            "--ACCtrackerSettings:Brand=Monday night league");

        /// <summary>
        /// xUnit disposes a class fixture after the last test of the class, so this server stops
        /// only then.
        /// </summary>
        public void Dispose() => Server.Dispose();
    }

    public class ServerTests : IClassFixture<SampleServer>
    {
        private readonly ServerProcess server;

        /// <summary>
        /// xUnit builds the SampleServer once and passes the same instance to each ServerTests
        /// instance.
        /// </summary>
        public ServerTests(SampleServer sample)
        {
            server = sample.Server;
        }

        /// <summary>
        /// Returns the number from each result link, one entry per link, so a page that links a
        /// session twice counts it twice: "/Sessionresult?sessionID=42" gives "42".
        /// </summary>
        private static string[] ResultLinks(string page) =>
            Regex.Matches(page, @"/Sessionresult\?sessionID=(\d+)").Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void Start_stores_each_result_file_and_skips_the_others()
        {
            // Three result files in the stubs are stored, and README.md is reported as skipped.
            Assert.Equal(3, Regex.Matches(server.Output, "Added session Stub server").Count);
            Assert.Contains("Skipped", server.Output);
            Assert.Contains("README.md", server.Output);
            Assert.Contains("ACCtracker version 1.0.0 Server is up, listening on: " + server.Url, server.Output);
        }

        [Fact]
        public void Home_page_shows_the_brand_and_the_version()
        {
            string page = server.Get("/");
            Assert.Contains("<h1>Monday night league</h1>", page);
            Assert.Contains("ACCtracker version 1.0.0", page);
        }

        [Fact]
        public void Sessions_page_filters_and_keeps_the_last_filters()
        {
            // The remembered filters depend on the visitor's cookies, so one Visitor makes every
            // request in this test.
            var client = new ServerProcess.Visitor(server);
            string all = client.Get("/Sessions");
            Assert.Equal(3, ResultLinks(all).Length);
            Assert.Contains("<td>Monza</td>", all);
            Assert.Contains("<option value=\"R\">Race</option>", all);

            // Of the three sessions, only one is a race at monza, and only one is on or before
            // 07-Nov-2020.
            Assert.Single(ResultLinks(client.Get("/Sessions?typeSelected=R&trackSelected=monza")));
            Assert.Single(ResultLinks(client.Get("/Sessions?typeSelected=All+types&dateMaxSelected=07-Nov-2020")));

            // The next visit, with the same cookies and no query, gets the last filters back.
            string again = client.Get("/Sessions");
            // With no query, the saved date filter still leaves the one free practice session.
            Assert.Single(ResultLinks(again));
            Assert.Contains("<option selected=\"selected\">07-Nov-2020</option>", again);
            Assert.Contains("<td>Free practice</td>", again);
        }

        [Fact]
        public void Sessions_and_result_pages_loaded_at_the_same_time_all_show_their_data()
        {
            // Single throws unless exactly one race session is listed.
            string raceId = ResultLinks(new ServerProcess.Visitor(server).Get("/Sessions?typeSelected=R")).Single();
            // Sixteen requests run at once, half for the sessions list and half for the race
            // result, to check that concurrent page loads each get full data.
            string[] pages = Enumerable.Range(0, 16).AsParallel().WithDegreeOfParallelism(16)
                .Select(n => server.Get(n % 2 == 0 ? "/Sessions" : "/Sessionresult?sessionID=" + raceId)).ToArray();
            Assert.All(pages.Where((p, n) => n % 2 == 0), p => Assert.Equal(3, ResultLinks(p).Length));
            Assert.All(pages.Where((p, n) => n % 2 == 1), p => Assert.Contains("Leaderboard", p));
        }

        [Fact]
        public void Result_page_shows_the_ranked_race()
        {
            string raceId = ResultLinks(new ServerProcess.Visitor(server).Get("/Sessions?typeSelected=R")).Single();
            string page = server.Get("/Sessionresult?sessionID=" + raceId);

            // Captures the position and car number of each leaderboard row, so a row with "DNF"
            // and "88" becomes "DNF #88"; \w+ accepts both numeric and text positions.
            var rows = Regex.Matches(page, @"<tr class=""line"">\s*<td>(\w+)</td>\s*<td>(\d+)</td>")
                .Select(m => m.Groups[1].Value + " #" + m.Groups[2].Value).ToArray();
            // The array is compared in order, so ranking order matters, with finishers before DNF
            // and DSQ.
            Assert.Equal(new[] { "1 #7", "2 #12", "DNF #88", "DSQ #33" }, rows);
            Assert.Contains("<td>09:05:500</td>", page);
            Assert.Contains("<td>3s</td>", page);
            Assert.Contains("<td>Ben Meyer, Carla Dupont</td>", page);
            // Session best lap and the best lap of car #12's second driver, from the laps.
            Assert.Matches(@"<td>Session</td>\s*<td>01:48:320</td>", page);
            Assert.Matches(@"<td>#12 Carla Dupont</td>\s*<td>01:48:350</td>", page);
            Assert.Contains("<td>Post race</td>", page);
        }

        [Fact]
        public void Result_page_of_an_unknown_session_is_empty()
        {
            // No stored session has this ID, so the page renders without a leaderboard.
            string page = server.Get("/Sessionresult?sessionID=9999");
            Assert.DoesNotContain("Leaderboard", page);
        }

        [Fact]
        public void Privacy_and_error_pages_open()
        {
            Assert.Contains("<h1>Privacy</h1>", server.Get("/Privacy"));
            Assert.Contains("An error occurred while processing your request.", server.Get("/Error"));
        }
    }

    public class WatchAndStorageTests
    {
        [Fact]
        public void Watcher_stores_a_file_created_while_the_server_runs()
        {
            string results = ServerProcess.NewTempDir();
            // An empty DBType falls back to the in-memory database, which must outlive Migrate.
            using var server = new ServerProcess(results, ServerProcess.NewTempDir(), "--ACCtrackerSettings:DBType=");
            // The results directory starts empty, so no session links appear.
            Assert.Empty(Regex.Matches(server.Get("/Sessions"), "sessionID="));

            // The copy gets a new file name while the server runs, so only the watcher can store
            // it.
            File.Copy(Path.Combine(ServerProcess.Stubs, "201108_190000_R.json"), Path.Combine(results, "201109_200000_R.json"));

            server.WaitFor(() => server.Output.Contains("Added session Stub server R monza"), "the new file to be stored", 30);
            Assert.Single(Regex.Matches(new ServerProcess.Visitor(server).Get("/Sessions"), "sessionID="));
        }

        [Fact]
        public void SQLite_keeps_the_sessions_across_a_restart_without_doubling_them()
        {
            string results = ServerProcess.CopyOfStubs();
            string home = ServerProcess.NewTempDir();
            // The first server is disposed before the second starts with the same results and home
            // directories.
            using (var first = new ServerProcess(results, home, "--ACCtrackerSettings:DBType=SQLite"))
            {
                Assert.Equal(3, Regex.Matches(first.Output, "Added session").Count);
            }
            using var second = new ServerProcess(results, home, "--ACCtrackerSettings:DBType=SQLite");
            // The second start stores nothing new, yet all three sessions are still listed, so
            // they came from the SQLite data kept between runs.
            Assert.DoesNotContain("Added session", second.Output);
            Assert.Equal(3, Regex.Matches(second.Get("/Sessions"), "sessionID=").Count);
        }
    }
}
