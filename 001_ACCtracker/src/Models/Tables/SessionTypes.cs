using System.Collections.Generic;

namespace ACCtracker.Models.Tables
{
    /// <summary>
    /// Readable names of the session types that the game server writes in its result files.
    /// </summary>
    public static class SessionTypes
    {
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>()
        {
            { "FP", "Free practice" },
            { "Q", "Qualifying" },
            { "R", "Race" }
        };

        /// <summary>
        /// The readable name of a session type; an unknown type comes back unchanged.
        /// </summary>
        public static string get(string type)
        {
            return type != null && names.TryGetValue(type, out string name) ? name : type;
        }
    }
}
