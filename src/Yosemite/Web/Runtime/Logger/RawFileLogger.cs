namespace Melreza.WebStore.Yosemite.Web.Runtime.Logger
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Melreza.WebStore.Client;
    using File = System.IO.File;

    /// <summary>
    /// An implementation of ILogger responsible for writing log in file asynchronously (example: "/log/log140702.txt").
    /// </summary>
    public class RawFileLogger : ILogger
    {
        private readonly string _directory;
        private readonly string _fileName;
        private readonly object _lockInstance = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="RawFileLogger"/> class.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="fileName">Name of the file.</param>
        public RawFileLogger(string directory, string fileName)
        {
            _directory = directory;
            _fileName = fileName;

            if (!Directory.Exists(_directory))
            {
                Directory.CreateDirectory(_directory);
            }
        }

        #region Public Methods

        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <param name="message">The message.</param>
        public virtual void Log(LogLevel logLevel, string message)
        {
            // The time is taken before queuing so the file name and the line timestamp reflect
            // when the call happened, not when the task ran.
            var now = DateTime.Now;
            Task.Run(() =>
            {
                // One lock per instance serializes appends so concurrent tasks do not collide on
                // the same file; two instances sharing a file are not covered.
                lock (_lockInstance)
                {
                    // With fileName "log" on 2 July 2014 this gives "log140702.txt", so a new file
                    // starts each local day.
                    var fileName = Path.Combine(_directory, string.Format("{0}{1:yyMMdd}.txt", _fileName, now));
                    // Write failures occur inside the task and are not reported to the caller.
                    File.AppendAllLines(fileName, new[] { string.Format("{0}\t{1}\t{2}", now, logLevel, message) });
                }
            });
        }
        #endregion
    }
}
