/*
 * Checks that RawFileLogger writes a message to a file named by its prefix and today's date. The
 * file sits in a fresh temporary directory that the test deletes afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Melreza.WebStore.Client;
using File = System.IO.File;
using Melreza.WebStore.Yosemite.Web.Runtime.Logger;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void TheRawFileLoggerAppendsEachMessageToTheDaysFile()
        {
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var file = Path.Combine(directory, string.Format("site{0:yyMMdd}.txt", DateTime.Now));

            new RawFileLogger(directory, "site").Log(LogLevel.Warning, "disk almost full");

            var watch = Stopwatch.StartNew();
            // The test polls for up to five seconds, so a write that lands after Log returns still
            // passes. The line must end with the tab-separated level and message.
            while (!(File.Exists(file) && File.ReadAllText(file).Contains("disk")) && watch.ElapsedMilliseconds < 5000) { Thread.Sleep(10); }
            Assert.EndsWith("\tWarning\tdisk almost full", File.ReadAllText(file).TrimEnd());
            Directory.Delete(directory, true);
        }
    }
}
