/*
 * Models supplier portal organizations together with portal and company display settings.
 * Organization and CompanySettings are set once through their constructors, while
 * SupplierPortalGeneralSettings has public setters. IOrganization exposes only id, abbreviation,
 * name and logo, so code holding the interface can't see acceptance, parent, work mode or
 * integration state.
 */
using System.Drawing;

namespace Renraro.Model
{
    public interface IOrganization
    {
        int? Id { get; }
        string Abbreviation { get; }
        string Name { get; }
        Image Logo { get; }
    }

    public enum WorkMode
    {
        Portal
    }

    public static class WorkModeUtil
    {
        /// <summary>
        /// Portal is the only WorkMode value, so it is also the only mode this can return.
        /// </summary>
        public static WorkMode GetDefaultWorkMode() => WorkMode.Portal;
    }

    /// <summary>
    /// An organization (supplier) on the supplier portal.
    /// </summary>
    public class Organization : IOrganization
    {
        public int? Id { get; }
        public bool Accepted { get; }
        public string Abbreviation { get; }
        public string Name { get; }
        public Image OrganizationLogo { get; }
        public int? RefParentOrganizationId { get; }
        public WorkMode WorkMode { get; }
        public bool IntegrationActive { get; }
        /// <summary>
        /// Satisfies IOrganization.Logo by returning OrganizationLogo; both read the same image,
        /// and there is no separate field.
        /// </summary>
        public Image Logo => OrganizationLogo;

        /// <summary>
        /// Parameter names equal the property names, so each assignment needs this. to reach the
        /// property rather than the parameter.
        /// </summary>
        public Organization(int? Id, bool Accepted, string Abbreviation, string Name, Image OrganizationLogo, int? RefParentOrganizationId, WorkMode WorkMode, bool IntegrationActive)
        {
            this.Id = Id;
            this.Accepted = Accepted;
            this.Abbreviation = Abbreviation;
            this.Name = Name;
            this.OrganizationLogo = OrganizationLogo;
            this.RefParentOrganizationId = RefParentOrganizationId;
            this.WorkMode = WorkMode;
            this.IntegrationActive = IntegrationActive;
        }
    }

    public interface ISupplierPortalGeneralSettings
    {
        int? Id { get; }
        string WebClientUrl { get; }
    }

    public class SupplierPortalGeneralSettings : ISupplierPortalGeneralSettings
    {
        public int? Id { get; set; }
        public string WebClientUrl { get; set; }

        /// <summary>
        /// A portal that exists only for a test e-mail; its web client is on the local host.
        /// </summary>
        public static SupplierPortalGeneralSettings CreateSupplierPortalForTestSendEmail(int? id)
        {
            return new SupplierPortalGeneralSettings { Id = id, WebClientUrl = "http://localhost/" };
        }
    }

    public class CompanySettings
    {
        public string Name { get; }
        /// <summary>
        /// Kept as the given string; nothing here checks that it is a valid hex colour.
        /// </summary>
        public string ColorHex { get; }
        public Image Logo { get; }

        public CompanySettings(string name, string colorHex, Image logo)
        {
            Name = name;
            ColorHex = colorHex;
            Logo = logo;
        }
    }
}
