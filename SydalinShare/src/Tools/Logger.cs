/*
 * Sends exceptions, errors and info messages to Sentry as events, each with a message, and then
 * asks the SDK to flush within ten seconds.
 */
using Sydalin.Share.Networking;
using System;

namespace Sydalin.Share.Tools
{
    public class Logger : ILogger
    {
        public void LogException(Exception e, string message)
        {
            // The exception and the text message go into the same event, so the message tags which
            // area failed.
            Sentry.SentrySdk.CaptureEvent(new Sentry.SentryEvent(e)
            {
                Message = new Sentry.SentryMessage
                {
                    Message = message
                }
            });
            // The flush task is not awaited, so the caller does not block while events upload.
            Sentry.SentrySdk.FlushAsync(TimeSpan.FromSeconds(10));
        }

        public void LogError(string message)
        {
            Sentry.SentrySdk.CaptureEvent(new Sentry.SentryEvent
            {
                Message = new Sentry.SentryMessage
                {
                    Message = message
                },
                Level = Sentry.SentryLevel.Error
            });
            Sentry.SentrySdk.FlushAsync(TimeSpan.FromSeconds(10));
        }

        public void LogEvent(string message)
        {
            Sentry.SentrySdk.CaptureEvent(new Sentry.SentryEvent
            {
                Message = new Sentry.SentryMessage
                {
                    Message = message
                },
                Level = Sentry.SentryLevel.Info
            });
            Sentry.SentrySdk.FlushAsync(TimeSpan.FromSeconds(10));
        }
    }
}
