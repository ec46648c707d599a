/*
 * Root model for organization-related mails, bundling an activation URL with sub-models for the
 * company, organization, user, product branding, multi-factor sign-in code and a failed scheduler
 * task. Its factories build it empty, from settings and entities, or for a failed task alone, and
 * each factory fills every sub-model. GetTemplateTags exposes the fields as a tree of tags, while
 * GetTemplateTagsFlatten lists the same fields with dotted names such as "Organization.Name".
 */
using Renraro.Model;
using System;
using System.Collections.Generic;

namespace Renraro.MailTemplateHandling.Model
{
    public class OrganizationMailTemplateModel : BaseMailTemplateModel
    {
        public string ActivationUrl { get; }
        public SupplierPortalModel Company { get; }
        public OrganizationModel Organization { get; }
        public OrganizationUserModel OrganizationUser { get; }
        public RenraroModel Renraro { get; }
        public MultiFactorAuthenticationModel MultiFactorAuthentication { get; }

        public SchedulerTaskFailedModel SchedulerFailedTask { get; }

        /// <summary>
        /// Every sub-model holds empty or null values but is never null itself. RenraroModel still
        /// loads its logos here.
        /// </summary>
        public static OrganizationMailTemplateModel CreateEmpty()
        {
            // ActivationUrl is empty here as well.
            var result = new OrganizationMailTemplateModel(string.Empty, SupplierPortalModel.CreateEmpty(), Model.OrganizationModel.CreateEmpty(), OrganizationUserModel.CreateEmpty(), RenraroModel.CreateEmpty(), MultiFactorAuthenticationModel.CreateEmpty(),SchedulerTaskFailedModel.CreateEmpty());
            return result;
        }

        /// <summary>
        /// Builds every sub-model from the given entities. The task-failure arguments are always
        /// wrapped in a SchedulerTaskFailedModel, whatever the mail kind.
        /// </summary>
        public static OrganizationMailTemplateModel CreateOrganizationMailTemplateModel(MailTemplateKind mailTemplateKind, ISupplierPortalGeneralSettings supplierPortal, CompanySettings companySettings, IOrganization organization, OrganizationUser organizationUser, int? signInCode,
            string taskFailedName, Exception taskFailedException, DateTime taskFailedStartTime, TimeSpan taskFailedDuration, int? taskFailedActionId, string taskFailedActionName)
        {
            // Computed first. Any kind other than the activation, password-reset and two
            // multi-factor kinds throws here, before any sub-model is built.
            var activationUrl = getActivationUrl(mailTemplateKind, supplierPortal, organizationUser);
            var result = new OrganizationMailTemplateModel(activationUrl, new SupplierPortalModel(supplierPortal, companySettings), new OrganizationModel(organization), new OrganizationUserModel(organizationUser), new RenraroModel(), new MultiFactorAuthenticationModel(signInCode), new SchedulerTaskFailedModel(taskFailedName,taskFailedException, taskFailedStartTime,taskFailedDuration,taskFailedActionId,taskFailedActionName));
            return result;
        }

        /// <summary>
        /// Takes no mail kind or user, so no URL is built; only the failed-task part carries data.
        /// </summary>
        public static OrganizationMailTemplateModel CreateForSchedulerTaskFailed(string taskName, Exception caughtException,DateTime startTime,TimeSpan duration,int? actionId, string ActionName)
        {
            var result = new OrganizationMailTemplateModel(string.Empty, SupplierPortalModel.CreateEmpty(), OrganizationModel.CreateEmpty(), OrganizationUserModel.CreateEmpty(), RenraroModel.CreateEmpty(), MultiFactorAuthenticationModel.CreateEmpty(), new SchedulerTaskFailedModel(taskName, caughtException, startTime, duration, actionId, ActionName));
            return result;
        }

        public OrganizationMailTemplateModel(string activationUrl, SupplierPortalModel supplierPortalModel, OrganizationModel organizationModel, OrganizationUserModel organizationUserModel, RenraroModel renraroModel,
            MultiFactorAuthenticationModel multiFactorAuthentication, SchedulerTaskFailedModel schedulerTaskFailedModel)
        {
            ActivationUrl = activationUrl;
            // The SupplierPortalModel is stored as Company, and the tag lists refer to it by that
            // name.
            Company = supplierPortalModel;
            Organization = organizationModel;
            OrganizationUser = organizationUserModel;
            Renraro = renraroModel;
            MultiFactorAuthentication = multiFactorAuthentication;
            SchedulerFailedTask = schedulerTaskFailedModel;
        }

        private static string getActivationUrl(MailTemplateKind mailTemplateKind, ISupplierPortalGeneralSettings supplierPortal, OrganizationUser organizationUser)
        {
            // The parts are joined with "/". WebClientUrl "/portal/" trims to "portal", so
            // AccountActivate gives "portal/#/activation/{guid}". The multi-factor kinds add an
            // empty element, giving "portal/#//{guid}", and a null ActivationGuid formats as an
            // empty final segment.
            var result = new List<string> { supplierPortal.WebClientUrl.Trim('/') ?? "", "#", getUrlElementFromMailTemplateKind(mailTemplateKind), string.Format("{0}", organizationUser.ActivationGuid) };
            var resultString = string.Join("/", result) ?? "";
            return resultString;
        }

        private static string getUrlElementFromMailTemplateKind(MailTemplateKind mailTemplateKind)
        {
            switch (mailTemplateKind)
            {
                case MailTemplateKind.AccountActivate:
                    return "activation";
                case MailTemplateKind.AccountResetPassword:
                    return "reset-password";
                case MailTemplateKind.MultifactorAuthenticationPasscode:
                case MailTemplateKind.MultifactorAuthenticationSetup:
                    return "";
                default:
                    // Unlisted kinds have no URL form and fail with a plain Exception naming the
                    // kind.
                    throw new Exception(string.Format("Cannot generate URL-element for {0} '{1}'", nameof(MailTemplateKind), mailTemplateKind));
            }
        }

        public override List<TemplateBase> GetTemplateTags(TemplateSubModel parent)
        {
            // ActivationUrl sits directly under parent. Each property becomes its own sub-model
            // node, in the order Organization, OrganizationUser, Company, Renraro,
            // MultiFactorAuthentication, SchedulerFailedTask.
            var list = new List<TemplateBase> {
                new TemplateTag(parent, nameof(ActivationUrl), Base64Wrap.DoNotWrapInConvertToBase64),
                addSubModel(parent, nameof(Organization), Organization),
                addSubModel(parent, nameof(OrganizationUser), OrganizationUser),
                addSubModel(parent, nameof(Company), Company),
                addSubModel(parent, nameof(Renraro), Renraro),
                addSubModel(parent, nameof(MultiFactorAuthentication), MultiFactorAuthentication),
                addSubModel(parent, nameof(SchedulerFailedTask), SchedulerFailedTask) };
            return list;
        }

        public override List<TemplateTag> GetTemplateTagsFlatten(string subModelName)
        {
            // ActivationUrl has no parent and no prefix. Each sub-model prefixes its fields with
            // the property name passed in, so the branding logo appears as "Renraro.Logo".
            var list = new List<TemplateTag> { new(null, nameof(ActivationUrl), Base64Wrap.DoNotWrapInConvertToBase64) };
            list.AddRange(Organization.GetTemplateTagsFlatten(nameof(Organization)));
            list.AddRange(OrganizationUser.GetTemplateTagsFlatten(nameof(OrganizationUser)));
            list.AddRange(Company.GetTemplateTagsFlatten(nameof(Company)));
            list.AddRange(Renraro.GetTemplateTagsFlatten(nameof(Renraro)));
            list.AddRange(MultiFactorAuthentication.GetTemplateTagsFlatten(nameof(MultiFactorAuthentication)));
            list.AddRange(SchedulerFailedTask.GetTemplateTagsFlatten(nameof(SchedulerFailedTask)));
            return list;
        }
    }
}
