/*
 * Supplies the Authorization header value for HTTP requests asynchronously.
 */
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Renraro.Lib.Http.Auth
{
    public interface IHttpAuthentication
    {
        Task<AuthenticationHeaderValue> GetAuthenticationHeaderValueAsync();
    }
}
