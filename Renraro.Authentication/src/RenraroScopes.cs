/*
 * Holds the deploy.read and deploy.write scope strings as shared constants.
 */
namespace Renraro.Authentication
{
    public abstract class RenraroScopes
    {
        public const string DeployRead = "deploy.read";
        public const string DeployWrite = "deploy.write";
    }
}
