/*
 * Builds a complete sample template model for a chosen template kind, filled with fixed fictitious
 * data, so a test email can be rendered. The entry method creates the supplier portal settings,
 * company settings, organization and a user belonging to that organization, then wraps each of
 * them in its submodel. The helpers are public and can also be called on their own.
 */
using Renraro.Model;
using Renraro.Lib.Utils;
using System;
using Renraro.MailTemplateHandling.Model;

namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>
    /// Used for send test emails.
    /// </summary>
    public static class SendTestEmailModelUtil
    {
        /// <summary>
        /// Creates a sample template email
        /// </summary>
        /// <param name="mailTemplateKind">The email template for which to create a test email.</param>
        public static BaseMailTemplateModel GetMailTemplateModelForTestSendEmail(MailTemplateKind mailTemplateKind)
        {
            // The explicit cast makes -1 a nullable int for the portal factory.
            var supplierPortal = SupplierPortalGeneralSettings.CreateSupplierPortalForTestSendEmail((int?)(-1));
            var companySettings = createSampleCompanySettings();
            var organization = CreateSampleOrganization();
            // The organization must be created first because the user takes its id, name and
            // abbreviation.
            var organizationUser = CreateSampleOrganizationUser(organization);

            // "about:blank" fills the first constructor argument with a URL that points nowhere.
            return new OrganizationMailTemplateModel(
                "about:blank",
                new SupplierPortalModel(supplierPortal, companySettings),
                new OrganizationModel(organization),
                new OrganizationUserModel(organizationUser),
                new RenraroModel(), 
                new MultiFactorAuthenticationModel(null),
                new SchedulerTaskFailedModel("MyTask", createSampleException(), DateTime.UtcNow.AddHours(-1), TimeSpan.FromHours(1), 123, "MyAction"));
        }

        public static CompanySettings createSampleCompanySettings()
        {
            // The second argument is a hex colour, and the bundled logo image becomes the company
            // logo.
            var companySettings = new CompanySettings("The Test Company", "#ffAA00", Resources.GetRenraroLogo());
            return companySettings;
        }

        public static Organization CreateSampleOrganization()
        {
            // A top-level organization (no parent) with id 123 is marked accepted and
            // integration-active and uses the default work mode.
            var organization = new Organization(
                Id : 123,
                Accepted : true,
                Abbreviation : "Acme",
                Name : "Acme Corporation",
                OrganizationLogo : Resources.GetAcmeCorporationLogo(),
                RefParentOrganizationId : null,
                WorkMode : WorkModeUtil.GetDefaultWorkMode(),
                IntegrationActive : true);
            return organization;
        }

        public static OrganizationUser CreateSampleOrganizationUser(Organization organization)
        {
            // A new session Guid is generated on each call, so two samples never match exactly.
            // RefOrganizationId and OrganizationName are copied from the given organization.
            var organizationUser = OrganizationUser.CreateOrganizationUser(
                RefUserId : null,
                IsActive : true,
                Username : "JDoe",
                Password : null,
                Name : "John Doe",
                Email : "john.doe@acme.com",
                UserIdentity : Util.ConstructOrganizationUserId(organization.Abbreviation, "JDoe"),
                Role : PortalRole.SupplierPortalUser,
                LoginStatus : OrganizationUserStatus.Active,
                SessionId : Guid.NewGuid(),
                BlockEnd : null,
                RefOrganizationId : organization.Id,
                OrganizationName : organization.Name,
                UserInterfaceLanguage : UserInterfaceLanguage.English,
                InterfaceCulture : "EN");

            return organizationUser;
        }

        public static Exception createSampleException()
        {
            // Because the exception has its own type, ExceptionType in the mail reads
            // "SendEmailTestException", and this message becomes ExceptionMessage.
            var sampleException = new SendEmailTestException("This is a test error message to show how an error message will look in this test email.");
            return sampleException;
        }
    }

    /// <summary>
    /// Exception subclass whose only role is to carry the sample message into the test model.
    /// </summary>
    public class SendEmailTestException : Exception
    {
        public SendEmailTestException(string message) : base(message)
        {
        }
    }
}
