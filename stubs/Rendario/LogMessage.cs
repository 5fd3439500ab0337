// Stand-in for the Rendario logging library: log channels that write through System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Rendario.Applications.Common.Logging
{
    public interface ILogMessage
    {
        LogChannel Developer1 { get; }
        LogChannel Developer2 { get; }
    }

    public class LogMessage : ILogMessage
    {
        public LogMessage(string prefix, Type type)
        {
            Developer1 = new LogChannel($"{prefix} {type?.Name} [Developer1]");
            Developer2 = new LogChannel($"{prefix} {type?.Name} [Developer2]");
        }

        public LogChannel Developer1 { get; }
        public LogChannel Developer2 { get; }
    }

    public class LogChannel
    {
        private readonly string _source;

        public LogChannel(string source)
        {
            _source = source;
        }

        public void Information(string message) => Trace.TraceInformation($"{_source}: {message}");

        public void Information(string message, Exception exception) => Trace.TraceInformation($"{_source}: {message} {exception}");

        public void Error(string message) => Trace.TraceError($"{_source}: {message}");
    }
}
