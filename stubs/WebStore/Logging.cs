/* Stand-in for the store server's client library: its logging abstraction (ILogger, LogLevel), implemented by the
   web project's loggers. */
namespace Melreza.WebStore.Client
{
    public interface ILogger
    {
        void Log(LogLevel level, string message);
    }

    public enum LogLevel
    {
        Verbose,
        Debug,
        Info,
        Information,
        Performance,
        Warning,
        Error,
        Critical,
        Fatal
    }
}
