/*
 * Writes log messages to the Windows Application event log under a source named after the store's
 * branding name. The static constructor registers that source once per app domain, before any
 * entry is written. Log maps the level to an event entry type and gathers the site name, the
 * application paths and the current request and referrer URLs into a fixed text block. Errors and
 * critical messages are then written inline, and all other levels are queued on the thread pool.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Logger
{
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Web;
    using System.Web.Hosting;
    using Melreza.WebStore.Client;

    /// <summary>
    /// An implementation of <see cref="ILogger"/> responsible for writing log 
    /// messages in a <see cref="EventLog"/> instance.
    /// </summary>
    public class EventViewerLogger : ILogger
    {
        /// <summary>
        /// Initializes the <see cref="EventViewerLogger"/> class.
        /// </summary>
        static EventViewerLogger()
        {
            try
            {
                // SourceExists and CreateEventSource use the registry and need extra rights; a
                // SecurityException here is reported through Trace rather than thrown, so the type
                // still initializes.
                if (!EventLog.SourceExists(Resources.Views.Shared.Branding.StoreName))
                {
                    EventLog.CreateEventSource(Resources.Views.Shared.Branding.StoreName, "Application");
                }
            }
            catch (System.Security.SecurityException)
            {
                Trace.TraceError("An exception has occured while creating eventlog source. The IIS application may not have the permission to create the eventlog source. \r\nTo do so please add the following permission in the registry database\r\n- read and write permission to \"HKML\\SYSTEM\\CurrentControlSet\\services\\eventlog\" for the IIS user \r\n- read permission to \"HKML\\SYSTEM\\CurrentControlSet\\services\\eventlog\\Security\" for the IIS user");
            }
        }

        #region Public Methods

        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <param name="message">The message.</param>
        public void Log(LogLevel logLevel, string message)
        {
            // True means the entry is queued on the thread pool; only errors and
            // critical entries are written synchronously, so they are recorded even if the process
            // is about to go down.
            var logAsync = true;

            EventLogEntryType entryType;
            switch (logLevel)
            {
                // Error and Critical both become Error entries; only the Importance line in the
                // message tells them apart.
                case LogLevel.Error:
                case LogLevel.Critical:
                    entryType = EventLogEntryType.Error;
                    logAsync = false;
                    break;

                case LogLevel.Warning:
                    entryType = EventLogEntryType.Warning;
                    break;

                case LogLevel.Information:
                // Performance messages are recorded as Information entries.
                case LogLevel.Performance:
                    entryType = EventLogEntryType.Information;
                    break;

                // Debug and any other level return here, before any context is gathered, so
                // nothing is written for them.
                default:
                    return;
            }

            string appVirtualPath = HttpRuntime.AppDomainAppVirtualPath;
            string appPath = HttpRuntime.AppDomainAppPath;
            string appName = null;
            // The site name lookup is best-effort: any exception leaves appName null, which
            // string.Format renders as an empty value.
            try
            {
                if (HostingEnvironment.ApplicationHost != null)
                {
                    appName = HostingEnvironment.ApplicationHost.GetSiteName();
                }
            }
            catch
            {
            }
            // "-" remains when there is no current request, or when reading the request throws.
            string requestUrl = "-";
            string referrerUrl = "-";
            try
            {
                if (HttpContext.Current != null && HttpContext.Current.Request != null)
                {
                    requestUrl = HttpContext.Current.Request.Url.ToString();
                    if (HttpContext.Current.Request.UrlReferrer != null)
                    {
                        referrerUrl = HttpContext.Current.Request.UrlReferrer.ToString();
                    }
                }
            }
            catch
            {
            }
            // For example, logLevel Warning with message "x" ends the block with "Importance :
            // Warning" followed by "  x".
            string formattedMessage = string.Format("Application Information : \r\n  Application name : {0}\r\n  Application virtual path : {1}\r\n  Application path : {2}\r\n  RequestUrl : {3}\r\n  ReferrerUrl : {4}\r\n\r\nMessage : \r\n  Importance : {5}\r\n  {6}", appName, appVirtualPath, appPath, requestUrl, referrerUrl, logLevel, message);
            if (logAsync)
            {
                // All request data is already in formattedMessage, so the queued write needs no
                // HttpContext; Log returns without waiting for the entry to be written.
                Task.Run(() => EventLog.WriteEntry(Resources.Views.Shared.Branding.StoreName, formattedMessage, entryType));
            }
            else
            {
                EventLog.WriteEntry(Resources.Views.Shared.Branding.StoreName, formattedMessage, entryType);
            }

        }

        #endregion
    }
}
