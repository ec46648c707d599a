using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>
    /// Thrown when a requested object (a user, a content store, a category) does not exist.
    /// </summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string message) : base(message)
        {
        }
    }
}
