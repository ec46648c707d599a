/*
 * Internal exception for a failed group deletion, carrying a message and optionally the exception
 * that caused it.
 */
namespace Renraro.Authentication
{
    internal class CouldNotDeleteGroupException : System.Exception
    {
        public CouldNotDeleteGroupException(string message): base(message)
        {
        }

        public CouldNotDeleteGroupException(string message, System.Exception innerException): base(message, innerException)
        {
        }
    }
}
