using Microsoft.Extensions.DependencyInjection;

namespace ACCtracker.Data
{
    /// <summary>
    /// Shared context: feedContext serves the feeder; the pages read through a context per request.
    /// </summary>
    public static class Context
    {
        public static ACCtrackerContext feedContext;
    }
}
