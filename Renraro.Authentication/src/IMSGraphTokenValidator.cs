using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;

namespace Renraro.Authentication
{
    public interface IMSGraphTokenValidator
    {
        /// <summary>
        /// Validates the access token by a call to ms graph me end point. If this throws an UnauthorizedAccessException, then the access token was not valid. It should be used for users, who login with external supplier accounts.
        /// </summary>
        /// <param name="accessToken">The access token to validate.</param>
        Task Validate(JwtSecurityToken accessToken);
    }
    public class MSGraphTokenValidator : IMSGraphTokenValidator
    {
        /// <summary>
        /// A null result is reported as not found. Failures from the Graph call itself propagate to
        /// the caller.
        /// </summary>
        public async Task Validate(JwtSecurityToken accessToken)
        {
            var credentials = new AccessTokenCredential(accessToken);

            var graphClient = new Microsoft.Graph.GraphServiceClient(credentials);
            var userInfo = await graphClient.Me.GetAsync() ?? throw new Renraro.Lib.Exceptions.NotFoundException("User was not found");
        }
    }
}
