/*
 * Exception that carries the rejected user id, possibly null or empty, in OffendingUserId.
 */
using System;

namespace Renraro.Users
{
    public class UserIdNotValidException : Exception
    {
        public readonly string OffendingUserId;

        public UserIdNotValidException(string offendingUserId)
        {
            OffendingUserId = offendingUserId;
        }
    }
}
