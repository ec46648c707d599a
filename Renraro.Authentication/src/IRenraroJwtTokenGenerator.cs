/*
 * Contract for issuing RenraroJwtToken values: for a user with an audience, for MFA tied to a
 * sign-in code id, for a supplier, and for a password change from a user id. The default lifetimes
 * are 10, 1 and 10 hours.
 */
using Renraro.Model;

namespace Renraro.Authentication
{
    public interface IRenraroJwtTokenGenerator
    {
        RenraroJwtToken CreateJwtToken(ICommonUserInfo userInfo, UserTokenInfo userTokenInfo, string audience, int tokenExpiresInHours = 10);
        RenraroJwtToken CreateMfaJwtToken(ICommonUserInfo userInfo, int signInCodeId, bool isRenraroUser, int tokenExpiresInHours = 1);
        RenraroJwtToken CreateSupplierJwtToken(ICommonUserInfo userInfo, bool isRenraroUser = false, int tokenExpiresInHours = 10);
        RenraroJwtToken CreateChangePasswordToken(string userId);
    }
}
