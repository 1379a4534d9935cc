using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using ACCtracker.Data;
using System.Threading;
using System.Reflection;

namespace ACCtracker
{
    /// <summary>
    /// Entry point: builds the host, reads settings, migrates the database, loads existing session
    /// files, watches for new ones, then runs the web server.
    /// </summary>
    public class Program
    {
        private const string ACCtrackerSettingFileName = "appsettings.json";
        private const string ACCtrackerProcName = "ACCtracker";
        private const string DBTypeMemory = "Memory";
        private const string DBTypeSQLite = "SQLite";
        private const string DBTypeSqlServer = "SqlServer";

        private static IHost host;

        public static IConfiguration configuration;
        public static List<string> ACCtrackerSessionFilesDirs = new List<string>();
        public static ConfigurationSection ACCtrackerSettings;
        public static string ACCtrackerBrand = "";
        public static string ACCtrackerDBType = "";
        public static string KestrelEndpointHttpUrl = "";
        public static string ACCtrackerConnectionString = "";
        public static string ACCtrackerVersion;
        public FileConfigurationProvider fileConfigurationProvider;
        public static string myDocumentsPath = Environment
            .GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\ACCtracker";

        public static void Main(string[] args)
        {
            //Set the current version
            Program.ACCtrackerVersion = Assembly.GetExecutingAssembly()
                .GetName().Version.Major.ToString() + "."
                + Assembly.GetExecutingAssembly()
                .GetName().Version.Minor.ToString() + "."
                + Assembly.GetExecutingAssembly()
                .GetName().Version.Build.ToString();

            //Make sure appsettings is ok... if it's not then exit
            try
            {
                host = CreateHostBuilder(args).Build();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error starting application: " + ex.Message);
                Console.WriteLine("May be somethings wrong in appsetting.json?");
                Console.Write("Press a key to exit... ");
                Console.ReadKey();
                System.Environment.Exit(-1);
            }

            // The cast assumes the configuration built by the host is a ConfigurationRoot;
            // ConfigurationSection below needs it as its root.
            var configurationRoot = (ConfigurationRoot)Program.configuration;


            //try to get the ACCtracker session files location from appsettings...
            try
            {
                configuration.GetSection("ACCtrackerSessionFilesDirs").Bind(ACCtrackerSessionFilesDirs);
                Program.ACCtrackerSettings = new ConfigurationSection(configurationRoot, "ACCtrackerSettings");
                Program.ACCtrackerBrand = Program.ACCtrackerSettings.GetSection("Brand").Value;
                Program.ACCtrackerDBType = Program.ACCtrackerSettings.GetSection("DBType").Value;
                Program.KestrelEndpointHttpUrl = configuration.GetSection("Kestrel").GetSection("Endpoints").GetSection("Http").GetSection("Url").Value;
                switch (Program.ACCtrackerDBType)
                {
                    // SqlServer leaves the connection string empty here.
                    case DBTypeSqlServer:
                        break;
                    case DBTypeMemory:
                        // Shared cache lets both contexts see the same in-memory database named
                        // ACCtracker.
                        Program.ACCtrackerConnectionString = "Data Source=ACCtracker;Mode=Memory;Cache=Shared";
                        break;
                    case DBTypeSQLite:
                        // File database under the user's Documents folder, next to the optional
                        // appsettings.json.
                        Program.ACCtrackerConnectionString = "Data Source=" + myDocumentsPath + "\\ACCtracker.db3;Cache=Shared";
                        break;
                    // Any unknown or missing DBType falls back to the in-memory database.
                    default:
                        Program.ACCtrackerConnectionString = "Data Source=ACCtracker;Mode=Memory;Cache=Shared";
                        break;

                }
            }
            catch (Exception ex)
            {
                // On a settings error the application keeps going with whatever values were read
                // so far.
                Console.WriteLine("Error reading Application Settings " + ex.Message);
            }

            // feedContext is used for writing; the pages get a context of their own per request
            // with the same options, so reads and writes do not share a change tracker.
            Context.feedContext = new ACCtrackerContext(host.Services.CreateScope().ServiceProvider.GetRequiredService<DbContextOptions<ACCtrackerContext>>());

            if (Program.ACCtrackerConnectionString.Contains("Mode=Memory"))
            {
                // Memory, and the fallback of an unknown or missing DBType: with Mode=Memory and
                // Cache=Shared the SQLite database only lives while at least one connection stays
                // open, so this connection is opened once and held for the process lifetime.
                Context.feedContext.Database.OpenConnection();
            }
            // Migrate runs before any feed or page touches the database, so the schema exists
            // first.
            Context.feedContext.Database.Migrate();

            //initialize the list of jsons that must be processed... soon...
            Data.FeedData.jsonToProcess = new List<string>();

            //the thread that process all the feeds added with the "Add" and enqueued in the "jsonToProcess"
            var feedCaller = new System.Threading.Thread(Data.FeedData.PollingFeed);
            feedCaller.Name = "feedCaller";
            // The polling thread starts before the initial scan so files queued by Feed are
            // handled as they arrive.
            feedCaller.Start();

            //add all the .json already present in the ACCtracker sessionFilesDirs
            foreach (string sessionFilesDir in ACCtrackerSessionFilesDirs)
            {
                // Folders that do not exist are skipped silently, both here and when adding
                // watchers.
                if (Directory.Exists(sessionFilesDir))
                {
                    // Every file in the folder is fed, not only *.json; the watcher below is
                    // filtered to *.json.
                    string[] files = Directory.GetFiles(sessionFilesDir);
                    foreach (string file in files)
                    {
                        Data.FeedData.Feed(file);
                        GC.Collect();
                    }
                }
            }

            //add a watcher on created json file in the ACCtracker sessionFilesDirs
            List<FileSystemWatcher> acctrackerFileWatcher = new List<FileSystemWatcher>();

            foreach (string sessionFilesDir in ACCtrackerSessionFilesDirs)
            {
                if (Directory.Exists(sessionFilesDir))
                {
                    // One watcher per existing folder; only Created events are handled, so changed
                    // or renamed files are not picked up.
                    acctrackerFileWatcher.Add(new FileSystemWatcher());
                    acctrackerFileWatcher[acctrackerFileWatcher.Count - 1].Path = sessionFilesDir;
                    acctrackerFileWatcher[acctrackerFileWatcher.Count - 1].Filter = "*.json";
                    acctrackerFileWatcher[acctrackerFileWatcher.Count - 1].Created += new FileSystemEventHandler(OnCreated);
                    acctrackerFileWatcher[acctrackerFileWatcher.Count - 1].EnableRaisingEvents = true;
                }
            }

            Console.WriteLine("ACCtracker version " + ACCtrackerVersion + " Server is up, listening on: " + KestrelEndpointHttpUrl);
            // Blocks until the host shuts down; the watchers stay alive in the local list
            // meanwhile.
            host.Run();

            //file event handlers
            void OnCreated(object source, FileSystemEventArgs e)
            {
                try
                {
                    // Runs on a watcher thread and only enqueues the path; processing happens
                    // on the feedCaller thread.
                    Data.FeedData.jsonToProcess.Add(e.FullPath);
                }
                catch (System.Exception)
                {
                    System.Console.WriteLine("An error occurred seeding the DB.");
                }
            }
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args)
        .ConfigureAppConfiguration((context, config) =>
        {
            // Optional and reloaded on change; values already copied into the static fields are
            // not refreshed.
            config.AddJsonFile(Path.Combine(myDocumentsPath, ACCtrackerSettingFileName), optional: true, reloadOnChange: true);
            // Added again after the documents copy, so the command line still overrides both files.
            config.AddCommandLine(args);
        })
            .ConfigureServices((context, services) =>
            {
                services.Configure<KestrelServerOptions>(
                    context.Configuration.GetSection("Kestrel"));
            })
            .ConfigureWebHostDefaults(webBuilder =>
            {
                webBuilder.ConfigureKestrel(serverOptions =>
                {
                    // Set properties and call methods on options
                })
                .UseStartup<Startup>();
            });
    }
}
