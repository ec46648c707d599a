/*
 * Checks that TimedOperation writes a single log entry on Dispose, holding the message, the total
 * time and each split. A test logger that is also the factory goes into the static
 * LoggerFactory.Instance for the duration of the operation and is reset afterwards, so both tests
 * use that global slot.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging;
using Renraro.Logging;
using Xunit;

namespace Renraro.Tests
{
    public class TimedOperationTests
    {
        private class TestLogger<T> : ILogger<T>, Renraro.Logging.ILoggerFactory
        {
            public readonly List<string> Entries = new List<string>();
            /// <summary>
            /// Hands itself out as the logger; the cast works for the category used here,
            /// TimedOperationTests.
            /// </summary>
            public ILogger<TC> CreateLogger<TC>() => (ILogger<TC>)(object)this;
            public IDisposable BeginScope<TState>(TState state) => null;
            public bool IsEnabled(LogLevel logLevel) => true;
            /// <summary>
            /// Stores the formatted text, so assertions see the final message as TimedOperation
            /// produced it.
            /// </summary>
            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
                => Entries.Add(formatter(state, exception));
        }

        [Fact]
        public void LogsTotalAndSplitTimesOnce()
        {
            var logger = new TestLogger<TimedOperationTests>();
            Renraro.Logging.LoggerFactory.Instance = logger;
            using (var op = new TimedOperation<TimedOperationTests>("load", "Loading"))
            {
                // Sleeping 20 ms makes the read split at least two digits long, which the pattern
                // below requires.
                Thread.Sleep(20);
                op.Split("read");
                // A QueryTimer split contributes its parts as query-prefixed fields rather than as
                // one named time.
                op.Split(new QueryTimer { Total = TimeSpan.FromMilliseconds(7), SqlTime = TimeSpan.Zero, RemoteTime = TimeSpan.Zero,
                    FillTime = TimeSpan.Zero, AcceptChangesTime = TimeSpan.Zero, FeatureConfigTime = TimeSpan.Zero, FeatureViewOrderTime = TimeSpan.Zero });
                op.AppendLogMessage("items");
            }
            Renraro.Logging.LoggerFactory.Instance = null;

            // Split and AppendLogMessage only add to this one entry; nothing else is written.
            string entry = Assert.Single(logger.Entries);
            Assert.StartsWith("Loading items" + Environment.NewLine + " ElapsedMilliseconds:", entry);
            Assert.Matches(@", read:(\d{2,})", entry);
            Assert.Contains(", queryTotalTime:7, querySqlTime:0", entry);
        }

        [Fact]
        public void BracesInMessageAndSplitNameAreLoggedAsText()
        {
            var logger = new TestLogger<TimedOperationTests>();
            Renraro.Logging.LoggerFactory.Instance = logger;
            using (var op = new TimedOperation<TimedOperationTests>("export", "Export {\"id\":5}"))
                op.Split("step {1}");
            Renraro.Logging.LoggerFactory.Instance = null;

            string entry = Assert.Single(logger.Entries);
            Assert.StartsWith("Export {\"id\":5}" + Environment.NewLine + " ElapsedMilliseconds:", entry);
            // Braces in the message and in a split name are not taken as template placeholders.
            Assert.Contains(", step {1}:", entry);
        }
    }
}
