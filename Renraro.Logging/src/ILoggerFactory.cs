/*
 * Declares a factory that creates loggers categorized by a type.
 */
using Microsoft.Extensions.Logging;

namespace Renraro.Logging
{ 
    public interface ILoggerFactory
    {
        ILogger<T> CreateLogger<T>();
    }
}
