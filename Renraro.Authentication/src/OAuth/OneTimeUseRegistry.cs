using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Renraro.Authentication.OAuth
{
    /// <summary>
    /// Remembers used grant ids (codes, refresh tokens, MFA challenges, external logins) until they
    /// expire, so each can be redeemed once. Thread-safe; in memory, so one registry per server process.
    /// </summary>
    public class OneTimeUseRegistry
    {
        private static readonly TimeSpan PurgeInterval = TimeSpan.FromMinutes(1);

        private readonly ConcurrentDictionary<string, DateTimeOffset> _used = new ConcurrentDictionary<string, DateTimeOffset>();
        private readonly TimeProvider _timeProvider;
        private readonly object _purgeLock = new object();
        private DateTimeOffset _nextPurge;

        public OneTimeUseRegistry(TimeProvider timeProvider)
        {
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        }

        /// <summary>True the first time an id is used; false for a blank id or a repeated use.</summary>
        public bool TryUse(string id, DateTimeOffset expires)
        {
            if (string.IsNullOrWhiteSpace(id))
                return false;
            var now = _timeProvider.GetUtcNow();
            lock (_purgeLock)
            {
                if (now >= _nextPurge)
                {
                    _nextPurge = now + PurgeInterval;
                    foreach (var expired in _used.Where(u => u.Value < now).ToList())
                        _used.TryRemove(expired.Key, out _);
                }
            }
            return _used.TryAdd(id, expires);
        }
    }
}
