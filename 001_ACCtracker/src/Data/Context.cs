using Microsoft.Extensions.DependencyInjection;

namespace ACCtracker.Data
{
    /// <summary>
    /// Shared contexts: feedContext serves the feeder, readContext serves reads.
    /// </summary>
    public static class Context
    {
        public static ACCtrackerContext feedContext;
        public static ACCtrackerContext readContext;
    }
}
