using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Renraro.Logging
{
    /// <summary>
    /// Process-wide logger source. The host sets <see cref="Instance"/>; until then loggers discard
    /// their entries.
    /// </summary>
    public static class LoggerFactory
    {
        private static ILoggerFactory _instance = new NullFactory();

        /// <summary>Never null: setting null restores the discarding factory.</summary>
        public static ILoggerFactory Instance
        {
            get => _instance;
            set => _instance = value ?? new NullFactory();
        }

        private sealed class NullFactory : ILoggerFactory
        {
            public ILogger<T> CreateLogger<T>() => NullLogger<T>.Instance;
        }
    }
}
