/*
 * Describes a job action that sends an email of one template kind to one organization user. It is
 * built from values or from its XML element, both through init, and it writes both fields as child
 * elements. It compares them after the base comparison and clones through the value constructor.
 * Validate accepts every instance.
 */
using Renraro.Model;
using System;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobAction_SendOrganizationUserEmail : JobAction_Base
    {
        public const string CHILD_ELEMENT_NAME_MAIL_TEMPLATE_KIND = "MailTemplateKind";
        public const string CHILD_ELEMENT_NAME_ORGANIZATION_USER_ID = "OrganizationUserId";

        public override JobActionType ActionType => JobActionType.SendOrganizationUserEmail;

        /// <summary>
        /// Not nullable, so it always holds a MailTemplateKind value.
        /// </summary>
        public MailTemplateKind MailTemplateKind { get; private set; }

        public int? OrganizationUserId { get; private set; }

        public JobAction_SendOrganizationUserEmail(MailTemplateKind mailTemplateKind, int? organizationUserId)
        {
            init(mailTemplateKind, organizationUserId);
        }

        public JobAction_SendOrganizationUserEmail(XElement jobActionXElement)
        {
            getParametersFromXElement(jobActionXElement, out var mailTemplateKind, out var organizationUserId);
            init(mailTemplateKind, organizationUserId);
        }

        private void init(MailTemplateKind mailTemplateKind, int? organizationUserId)
        {
            MailTemplateKind = mailTemplateKind;
            OrganizationUserId = organizationUserId;
        }

        /// <summary>
        /// No checks are made: any template kind and any user id, including null, pass.
        /// </summary>
        public override void Validate()
        {
        }

        /// <summary>
        /// The enum is written in its text form, and a null user id gives an empty element.
        /// </summary>
        public override XElement AsXElement()
        {
            var root = asXElement(
                new XElement(CHILD_ELEMENT_NAME_MAIL_TEMPLATE_KIND, MailTemplateKind)
                ,
                new XElement(CHILD_ELEMENT_NAME_ORGANIZATION_USER_ID, OrganizationUserId)
            );
            return root;
        }

        /// <summary>
        /// Reads the template kind as text and converts it with Enum.TryParse. Text that matches no
        /// MailTemplateKind throws a JobSerializationException quoting that text, before the user
        /// id is read.
        /// </summary>
        public static void getParametersFromXElement(XElement jobActionXElement, out MailTemplateKind mailKind, out int? organizationUserId)
        {
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_MAIL_TEMPLATE_KIND, NullHandling.DoNotAllowNull, out string sKind);
            if (!Enum.TryParse<MailTemplateKind>(sKind, out mailKind))
                throw new JobSerializationException("Error deserializing MailTemplateKind from string '" + sKind + "' ");

            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_ORGANIZATION_USER_ID, NullHandling.DoNotAllowNull, out organizationUserId);
        }

        /// <summary>
        /// Runs the base comparison first, then the template kind and the user id, passing each
        /// field's element name.
        /// </summary>
        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

            JobAction_SendOrganizationUserEmail typedOther = other as JobAction_SendOrganizationUserEmail;

            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_MAIL_TEMPLATE_KIND, this.MailTemplateKind, typedOther.MailTemplateKind);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_ORGANIZATION_USER_ID, this.OrganizationUserId, typedOther.OrganizationUserId);
        }

        /// <summary>
        /// Both fields are value types, so the clone shares no state with the original.
        /// </summary>
        public override object Clone()
        {
            var cloned = new JobAction_SendOrganizationUserEmail(this.MailTemplateKind, this.OrganizationUserId);
            return cloned;
        }
    }
}
