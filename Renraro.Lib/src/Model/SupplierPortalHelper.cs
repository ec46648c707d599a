using System;

namespace Renraro.Model
{
    public static class SupplierPortalHelper
    {
        /// <summary>
        /// The kind named exactly as the enum member, for example "AccountActivate"; an unknown name throws.
        /// </summary>
        public static MailTemplateKind MailTemplateKindFromString(string mailTemplateKind)
        {
            return (MailTemplateKind)Enum.Parse(typeof(MailTemplateKind), mailTemplateKind);
        }
    }
}
