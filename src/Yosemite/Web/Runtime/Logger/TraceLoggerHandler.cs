/*
 * Writes log messages to System.Diagnostics trace listeners, picking the trace severity from the
 * log level.
 */
using System.Diagnostics;
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Logger
{
    public class TraceLoggerHandler : ILoggerHandler
    {
        /// <summary>
        /// Virtual so a subclass can reroute messages; Fatal, Error and Critical become trace
        /// errors, Debug and Info become information.
        /// </summary>
        public virtual void Log(LogLevel logLevel, string message)
        {
            switch (logLevel)
            {
                case LogLevel.Fatal:
                case LogLevel.Error:
                case LogLevel.Critical:
                    Trace.TraceError(message);
                    break;
                case LogLevel.Warning:
                    Trace.TraceWarning(message);
                    break;
                case LogLevel.Debug:
                case LogLevel.Info:
                    Trace.TraceInformation(message);
                    break;
                // Any other level is written without a severity.
                default:
                    Trace.WriteLine(message);
                    break;
            }
        }
    }
}
