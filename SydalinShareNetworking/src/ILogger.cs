/*
 * Three logging sinks: exceptions with a message, errors and events.
 */
using System;

namespace Sydalin.Share.Networking
{
    public interface ILogger
    {
        void LogException(Exception e, string message);
        void LogError(string message);
        void LogEvent(string message);
    }
}
