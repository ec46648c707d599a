/*
 * Carries what is needed to send one test email: template kind, SMTP server id, subject and body
 * templates, an HTML flag, a language and a recipient address. Values come through the constructor
 * or are read from the serialized element by getParametersFromXElement, and both paths end in
 * init, which stores them as given. AsXElement writes one child per field, the comparison checks
 * the same seven fields in the same order, and Clone passes them back to the value constructor.
 * Validate makes no checks.
 */
using Renraro.Model;
using System;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobAction_SendTestEmail : JobAction_Base
    {
        public const string CHILD_ELEMENT_NAME_MAIL_TEMPLATE_KIND = "MailTemplateKind";
        public const string CHILD_ELEMENT_NAME_SMTP_SERVER_ID = "SmtpServerId";
        public const string CHILD_ELEMENT_NAME_SUBJECT_TEMPLATE = "SubjectTemplate";
        public const string CHILD_ELEMENT_NAME_BODY_TEMPLATE = "BodyTemplate";
        public const string CHILD_ELEMENT_NAME_IS_HTML = "IsHtml";
        public const string CHILD_ELEMENT_NAME_LANGUAGE = "Language";
        public const string CHILD_ELEMENT_NAME_SEND_TO_EMAIL = "SendToEmail";

        public override JobActionType ActionType => JobActionType.SendTestEmail;

        public MailTemplateKind MailTemplateKind { get; private set; }

        public Guid SmtpServerId { get; private set; }

        /// <summary>
        /// Subject and body are read with AllowNull, while language and recipient are read with
        /// DoNotAllowNull.
        /// </summary>
        public string SubjectTemplate { get; private set; }
        public string BodyTemplate { get; private set; }
        public bool IsHtml { get; private set; }
        public string Language { get; private set; }
        public string SendToEmail { get; private set; }

        /// <summary>
        /// The subject and body arguments fill SubjectTemplate and BodyTemplate.
        /// </summary>
        public JobAction_SendTestEmail(MailTemplateKind mailTemplateKind, Guid smtpServerId, string subject, string body, bool isHtml, string language, string sendToEmail)
        {
            init(mailTemplateKind, smtpServerId, subject, body, isHtml, language, sendToEmail);
        }

        /// <summary>
        /// Decodes the element first and then applies init, so every field comes from the XML.
        /// </summary>
        public JobAction_SendTestEmail(XElement element)
        {
            getParametersFromXElement(element, out var mailTemplateKind, out var smtpServerId, out var subjectTemplate, out var bodyTemplate, out var isHtml, out var language, out var sendToEmail);
            init(mailTemplateKind, smtpServerId, subjectTemplate, bodyTemplate, isHtml, language, sendToEmail);
        }

        /// <summary>
        /// An instance method, called from the constructor before init. The helpers return a
        /// nullable Guid and bool, which are unwrapped with .Value after all reads, so smtpServerId
        /// and isHtml are assigned last.
        /// </summary>
        private void getParametersFromXElement(XElement element, out MailTemplateKind mailTemplateKind, out Guid smtpServerId, out string subjectTemplate, out string bodyTemplate, out bool isHtml, out string language, out string sendToEmail)
        {
            // Reads the enum through the generic helper, where JobAction_SendOrganizationUserEmail
            // parses the text itself with Enum.TryParse.
            XDocumentUtil.GetEnumFromChildElement<MailTemplateKind>(element, CHILD_ELEMENT_NAME_MAIL_TEMPLATE_KIND, NullHandling.DoNotAllowNull, out mailTemplateKind);
            XDocumentUtil.GetGuidFromChildElement(element, CHILD_ELEMENT_NAME_SMTP_SERVER_ID, NullHandling.DoNotAllowNull, out Guid? smtpServerId2);
            XDocumentUtil.GetStringFromChildElement(element, CHILD_ELEMENT_NAME_SUBJECT_TEMPLATE, NullHandling.AllowNull, out subjectTemplate);
            XDocumentUtil.GetStringFromChildElement(element, CHILD_ELEMENT_NAME_BODY_TEMPLATE, NullHandling.AllowNull, out bodyTemplate);
            XDocumentUtil.GetBoolFromChildElement(element, CHILD_ELEMENT_NAME_IS_HTML, NullHandling.DoNotAllowNull, out bool? isHtml2);
            XDocumentUtil.GetStringFromChildElement(element, CHILD_ELEMENT_NAME_LANGUAGE, NullHandling.DoNotAllowNull, out language);
            XDocumentUtil.GetStringFromChildElement(element, CHILD_ELEMENT_NAME_SEND_TO_EMAIL, NullHandling.DoNotAllowNull, out sendToEmail);

            smtpServerId = smtpServerId2.Value;
            isHtml = isHtml2.Value;
        }

        /// <summary>
        /// Accepts every instance; nothing here requires a recipient, a language or templates.
        /// </summary>
        public override void Validate()
        {
        }

        /// <summary>
        /// Writes one child per field in declaration order; the Guid and bool go in their text
        /// forms, and null templates give empty elements.
        /// </summary>
        public override XElement AsXElement()
        {
            var root = asXElement(
                new XElement(CHILD_ELEMENT_NAME_MAIL_TEMPLATE_KIND, MailTemplateKind)
                ,
                new XElement(CHILD_ELEMENT_NAME_SMTP_SERVER_ID, SmtpServerId)
                ,
                new XElement(CHILD_ELEMENT_NAME_SUBJECT_TEMPLATE, SubjectTemplate)
                ,
                new XElement(CHILD_ELEMENT_NAME_BODY_TEMPLATE, BodyTemplate)
                ,
                new XElement(CHILD_ELEMENT_NAME_IS_HTML, IsHtml)
                ,
                new XElement(CHILD_ELEMENT_NAME_LANGUAGE, Language)
                ,
                new XElement(CHILD_ELEMENT_NAME_SEND_TO_EMAIL, SendToEmail)
            );
            return root;
        }

        /// <summary>
        /// After the base comparison, compares all seven fields, passing each field's element name,
        /// in the order AsXElement writes them.
        /// </summary>
        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

            JobAction_SendTestEmail typedOther = other as JobAction_SendTestEmail;

            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_MAIL_TEMPLATE_KIND, this.MailTemplateKind, typedOther.MailTemplateKind);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_SMTP_SERVER_ID, this.SmtpServerId, typedOther.SmtpServerId);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_SUBJECT_TEMPLATE, this.SubjectTemplate, typedOther.SubjectTemplate);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_BODY_TEMPLATE, this.BodyTemplate, typedOther.BodyTemplate);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_IS_HTML, this.IsHtml, typedOther.IsHtml);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_LANGUAGE, this.Language, typedOther.Language);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_SEND_TO_EMAIL, this.SendToEmail, typedOther.SendToEmail);
        }

        /// <summary>
        /// Stores each value as given, with no copying and none of the normalization the report
        /// actions' init applies.
        /// </summary>
        private void init(MailTemplateKind mailTemplateKind, Guid smtpServerId, string subject, string body, bool isHtml, string language, string sendToEmail)
        {
            MailTemplateKind = mailTemplateKind;
            SmtpServerId = smtpServerId;
            SubjectTemplate = subject;
            BodyTemplate = body;
            IsHtml = isHtml;
            Language = language;
            SendToEmail = sendToEmail;
        }

        /// <summary>
        /// Every field is a value type or a string, so the clone is independent of the original.
        /// </summary>
        public override object Clone()
        {
            var cloned = new JobAction_SendTestEmail(MailTemplateKind, SmtpServerId, SubjectTemplate, BodyTemplate, IsHtml, Language, SendToEmail);
            return cloned;
        }
    }
}
