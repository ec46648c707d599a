/*
 * Contract for turning a token string, asynchronously, into a ClaimsIdentity.
 */
using System.Security.Claims;
using System.Threading.Tasks;

namespace Renraro.Authentication
{
    public interface IJwtTokenValidator
    {
        Task<ClaimsIdentity> ValidateToken(string token);
    }
}
