using Microsoft.Extensions.DependencyInjection;

namespace ACCtracker.Data
{
    /// <summary>
    /// Shared contexts: feedContext serves the feeder; the pages read through a context per request.
    /// </summary>
    public static class Context
    {
        public static ACCtrackerContext feedContext;
        public static ACCtrackerContext readContext;
    }
}
