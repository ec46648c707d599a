/*
 * Works out the status to show for an organization user, turning a pending activation whose link
 * has lapsed into ExpiredInvitation.
 */
using Renraro.API;
using Renraro.API.Data;

namespace Renraro.Model
{
	public static class OrganizationUtil
   {
      #region Statics
      public static OrganizationUserStatus GetCalculatedStatusForUser(OrganizationUser organizationUser)
      {
         switch (organizationUser.Status) {
            case OrganizationUserStatus.Invite:
            case OrganizationUserStatus.Activate:
            case OrganizationUserStatus.ActivateMFA:
            case OrganizationUserStatus.ResetPassword:
               // For example, an Invite user whose link is no longer active yields
               // ExpiredInvitation, while an active link keeps Invite.
               return ActivationExpiryUtil.IsActivationLinkStillActive(organizationUser) ? organizationUser.Status : OrganizationUserStatus.ExpiredInvitation;

            // Every other status passes through unchanged.
            default:
               return organizationUser.Status;
         }
      }
      #endregion
   }
}
