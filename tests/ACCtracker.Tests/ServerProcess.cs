/*
 * Runs the built ACCtracker web server as a child process for end-to-end tests, and lets them wait
 * on it and fetch pages. The constructor picks a free port and starts the server with the URL,
 * results folder and extra settings as command-line configuration. It collects output from both
 * streams and returns only once the server prints its start line and accepts connections. Visitor
 * wraps an HttpClient that keeps cookies, and Dispose kills the process tree. The static helpers
 * locate the repository, its stubs/ samples and fresh temporary folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ACCtracker.Tests
{
    /// <summary>
    /// Starts the built web server as a user does: its own process on a loopback port, with its
    /// results folder and HOME in temporary folders.
    /// </summary>
    public sealed class ServerProcess : IDisposable
    {
        /// <summary>
        /// Found by walking up from the test binaries' folder to the first one holding
        /// ACCtracker.sln.
        /// </summary>
        public static readonly string RepoRoot = FindRepoRoot();
        public static readonly string Stubs = Path.Combine(RepoRoot, "stubs");

        private readonly Process process;
        /// <summary>
        /// Lines from stdout and stderr together. The data events arrive on other threads, so every
        /// access locks the list.
        /// </summary>
        private readonly List<string> output = new List<string>();

        public string Url { get; }

        /// <summary>
        /// settings are extra command-line arguments added after the defaults, so a repeated key
        /// takes the later value.
        /// </summary>
        public ServerProcess(string resultsDir, string home, params string[] settings)
        {
            // The documents folder keeps the SQLite file and the optional settings copy in home.
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Url = "http://127.0.0.1:" + FreePort();
            // Runs the server build of the same configuration as the test build, judged from the
            // test binaries' path.
            string config = AppContext.BaseDirectory.Contains("Release") ? "Release" : "Debug";
            string serverDir = Path.Combine(RepoRoot, "001_ACCtracker", "src", "bin", config, "net10.0");
            var start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = serverDir,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Path.Combine(serverDir, "ACCtracker.dll"));
            // Command-line keys use colons for configuration sections; the 0 in the next key is
            // the first element of the folders array.
            start.ArgumentList.Add("--Kestrel:Endpoints:Http:Url=" + Url);
            start.ArgumentList.Add("--ACCtrackerSessionFilesDirs:0=" + resultsDir);
            foreach (string setting in settings) start.ArgumentList.Add(setting);
            // The server's documents folder then lies under this temporary home rather than the
            // user's.
            start.Environment["HOME"] = home;
            process = Process.Start(start);
            // Output is read only after BeginOutputReadLine, so earlier lines wait in the pipe
            // rather than being lost. A null Data marks the end of a stream.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            try
            {
                WaitFor(() => Output.Contains("Server is up"), "the server to start");
                // The line is printed just before the host starts listening.
                WaitFor(() => CanConnect(new Uri(Url).Port), "the server to listen");
            }
            catch (TimeoutException)
            {
                // A server that failed to start is killed before the exception goes on, so no
                // process is left running.
                Dispose();
                throw;
            }
        }

        public string Output
        {
            get { lock (output) return string.Join("\n", output); }
        }

        /// <summary>A page as a new visitor, with no cookies, gets it.</summary>
        public string Get(string path) => new Visitor(this).Get(path);

        /// <summary>A browser that keeps its cookies from one request to the next.</summary>
        public class Visitor
        {
            private readonly HttpClient client;

            public Visitor(ServerProcess server)
            {
                // Each Visitor has its own cookie container, so visitors do not share cookies.
                client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(server.Url) };
            }

            public string Get(string path)
            {
                // Blocks on the async calls, and a status other than 200 fails the test.
                var response = client.GetAsync(path).Result;
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// Polls every 200 ms. It gives up at the time limit, or as soon as the server exits, and
        /// puts the whole output in the message.
        /// </summary>
        public void WaitFor(Func<bool> condition, string what, int seconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds || process.HasExited)
                    throw new TimeoutException("Waited for " + what + "; output:\n" + Output);
                Thread.Sleep(200);
            }
        }

        public void Dispose()
        {
            // Kill(true) ends child processes too, and WaitForExit then waits until the process
            // has exited.
            if (!process.HasExited) process.Kill(true);
            process.WaitForExit();
        }

        public static string NewTempDir()
        {
            // A new GUID-named folder under the system temp path on each call; nothing here
            // deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "acctracker-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A temporary results folder holding a copy of every file of stubs/.</summary>
        public static string CopyOfStubs()
        {
            string dir = NewTempDir();
            // Copies only the files directly in stubs/, not those in subfolders.
            foreach (string file in Directory.GetFiles(Stubs))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            return dir;
        }

        private static bool CanConnect(int port)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the operating system choose a free port, which is released again so the
            // server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRepoRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "ACCtracker.sln"))) dir = dir.Parent;
            return dir.FullName;
        }
    }
}
