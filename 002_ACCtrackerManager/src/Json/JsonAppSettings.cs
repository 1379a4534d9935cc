/*
 * Loads a JSON settings file with logging, Kestrel, tracker and connection-string sections into a
 * tree of nested classes, and writes that tree back out. The constructor reads the text in up to
 * ten tries, half a second apart, then deserializes it with Newtonsoft.Json into appSettings.
 * Callers change that object graph in place, then call saveSettings, which serializes the whole
 * graph with indenting and overwrites the file using the same retry scheme. A read or parse
 * failure is shown in a message box and asks the WPF application to shut down.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;


namespace ACCtrackerManager.Json
{
    public class JsonAppSettings
    {


        /// <summary>
        /// On load, Newtonsoft.Json matches these property names to JSON keys case-insensitively;
        /// on save, it writes the names as declared. Keys with no matching property are ignored on
        /// load, so a save drops them from the file.
        /// </summary>
        public class AppSettings
        {
            public Logging Logging { get; set; }
            public string AllowedHosts { get; set; }
            public Kestrel Kestrel { get; set; }
            public Acctrackersettings ACCtrackerSettings { get; set; }
            public Connectionstrings ConnectionStrings { get; set; }
            public ObservableCollection<string> ACCtrackerSessionFilesDirs { get; set; }
        }

        public class Logging
        {
            public Loglevel LogLevel { get; set; }
        }

        public class Loglevel
        {
            public string Default { get; set; }
            public string Microsoft { get; set; }
            /// <summary>
            /// A C# identifier cannot contain the dots in this JSON key, so this attribute maps it
            /// both when reading and when writing.
            /// </summary>
            [JsonProperty("Microsoft.Hosting.Lifetime")]
            public string MicrosoftHostingLifetime { get; set; }
        }

        public class Kestrel
        {
            public Endpoints Endpoints { get; set; }
            public Limits Limits { get; set; }
        }

        public class Endpoints
        {
            public Http Http { get; set; }
        }

        public class Http
        {
            public string Url { get; set; }
        }

        public class Limits
        {
            /// <summary>
            /// If the key is missing from the file, this stays 0, and a later save writes that 0
            /// out.
            /// </summary>
            public int MaxConcurrentConnections { get; set; }
            public int MaxConcurrentUpgradedConnections { get; set; }
        }

        public class Acctrackersettings
        {
            public string DBType { get; set; }
            public string Brand { get; set; }
        }

        // Each connection string is kept by name, so a save writes back what was loaded.
        public class Connectionstrings : Dictionary<string, string>
        {
        }

        /// <summary>
        /// Set only by the constructor, and null when the file could not be read or parsed.
        /// </summary>
        public JsonAppSettings.AppSettings appSettings { get; }

        public JsonAppSettings(string path)
        {

            string jsondata = null;

            bool success = false;
            int errorCount = 0;
            // The post-increment tests the old count: the first pass sees 0 and leaves errorCount
            // at 1. So the tenth failure meets errorCount == 10 and gives up, after nine waits of
            // 500 ms.
            while (!success && errorCount++ <= 10)
            {
                try
                {
                    jsondata = File.ReadAllText(path, Encoding.Default);
                    success = true;
                }
                catch (Exception e)
                {
                    if (errorCount == 10)
                    {
                        MessageBox.Show(e.Message, "Exception error in JsonAppSetting", MessageBoxButton.OK);
                        Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                        Application.Current.Shutdown();
                        // The constructor returns with appSettings left null, which the caller
                        // checks right after.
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
                    appSettings = JsonConvert.DeserializeObject<JsonAppSettings.AppSettings>(jsondata);
                }
                catch (JsonException e)
                {
                    MessageBox.Show(e.Message, "Exception error in JsonAppSetting", MessageBoxButton.OK);
                    Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                    // Shutdown only requests the end of the application; execution goes on, and
                    // the constructor returns with appSettings still null.
                    Application.Current.Shutdown();

                }
            }


        }

        /// <summary>
        /// Serialization runs before any write, so a JsonException leaves the existing file
        /// untouched.
        /// </summary>
        public void saveSettings(String path)
        {
            String json = null;
            if (appSettings != null)
            {
                try
                {
                    json = JsonConvert.SerializeObject(appSettings, Newtonsoft.Json.Formatting.Indented);
                }
                catch (JsonException e)
                {
                    MessageBox.Show(e.Message, "Exception error in JsonAppSetting", MessageBoxButton.OK);
                    return;
                }
            }
            bool success = false;
            int errorCount = 0;
            // Same retry count as loading: ten write attempts 500 ms apart, with the last failure
            // rethrown.
            while (!success && errorCount++ <= 10)
            {
                try
                {
                    File.WriteAllText(path, json, Encoding.Default);
                    success = true;
                }
                catch (Exception e)
                {
                    if (errorCount == 10)
                    {
                        MessageBox.Show(e.Message, "Exception error in JsonAppSetting", MessageBoxButton.OK);
                        // The failure reaches the caller, so the server is not started with
                        // whatever file was there before.
                        throw;
                    }
                    else
                        Thread.Sleep(500);
                }
            }

        }
    }

}
