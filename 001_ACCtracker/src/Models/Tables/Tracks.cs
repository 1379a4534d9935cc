using System.Collections.Generic;

namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// Readable names of the track ids that the game server writes in its result files.
    /// </summary>
    public static class Tracks
    {
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>()
        {
            { "barcelona", "Circuit de Barcelona-Catalunya" },
            { "brands_hatch", "Brands Hatch" },
            { "cota", "Circuit of the Americas" },
            { "donington", "Donington Park" },
            { "hungaroring", "Hungaroring" },
            { "imola", "Imola" },
            { "indianapolis", "Indianapolis" },
            { "kyalami", "Kyalami" },
            { "laguna_seca", "Laguna Seca" },
            { "misano", "Misano" },
            { "monza", "Monza" },
            { "mount_panorama", "Mount Panorama" },
            { "nurburgring", "Nürburgring" },
            { "nurburgring_24h", "Nürburgring 24h" },
            { "oulton_park", "Oulton Park" },
            { "paul_ricard", "Paul Ricard" },
            { "red_bull_ring", "Red Bull Ring" },
            { "silverstone", "Silverstone" },
            { "snetterton", "Snetterton" },
            { "spa", "Spa-Francorchamps" },
            { "suzuka", "Suzuka" },
            { "valencia", "Valencia" },
            { "watkins_glen", "Watkins Glen" },
            { "zandvoort", "Zandvoort" },
            { "zolder", "Zolder" }
        };

        /// <summary>
        /// The readable name of a track id; an unknown id comes back unchanged.
        /// </summary>
        public static string get(string track)
        {
            return track != null && names.TryGetValue(track, out string name) ? name : track;
        }
    }
}
