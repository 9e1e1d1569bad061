/*
 * Contract for sinks that receive a message with its log level.
 */
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Logger
{
    public interface ILoggerHandler
    {
        void Log(LogLevel logLevel, string message);
    }
}
