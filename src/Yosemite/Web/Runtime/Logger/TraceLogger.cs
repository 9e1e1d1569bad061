namespace Melreza.WebStore.Yosemite.Web.Runtime.Logger
{
    using System.Diagnostics;
    using Melreza.WebStore.Client;

    /// <summary>
    /// An implementation of ILogger responsible for writing log messages in the System.Diagnostics.Trace system (will be catch by TraceListener system).
    /// </summary>
    public class TraceLogger : ILogger
    {
        #region Public Methods

        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <param name="message">The message.</param>
        public virtual void Log(LogLevel logLevel, string message)
        {
            // Performance is deliberately reported as an error so it is visible to listeners that
            // filter out lower levels.
            switch (logLevel)
            {
                case LogLevel.Error:
                case LogLevel.Performance:
                case LogLevel.Critical:
                    Trace.TraceError(message);
                    break;
                case LogLevel.Warning:
                    Trace.TraceWarning(message);
                    break;
                case LogLevel.Information:
                case LogLevel.Debug:
                    Trace.TraceInformation(message);
                    break;
                // Levels with no matching trace severity are written as plain lines without a
                // severity.
                default:
                    Trace.WriteLine(message);
                    break;
            }
        }

        #endregion
    }
}
