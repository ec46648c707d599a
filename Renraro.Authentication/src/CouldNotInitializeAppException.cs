/*
 * Public exception with only the default constructor and no custom message.
 */
namespace Renraro.Authentication
{
    public class CouldNotInitializeAppException : System.Exception
    {
    }
}
