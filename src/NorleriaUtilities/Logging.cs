// Records caught exceptions through System.Diagnostics.Trace.
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace NorleriaUtilities
{
    /// <summary>
    /// Logging for the library.
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// Records that the calling method caught an exception.
        /// </summary>
        public static void LogException([CallerMemberName] string caller = "")
        {
            Trace.TraceError("{0} caught an exception.", caller);
        }
    }
}
