/*
 * Public exception type with no members beyond those of System.Exception.
 */
namespace Renraro.Authentication
{
    public class UserIsDeactivatedException : System.Exception
    {
    }
}
