/*
 * Exposes a supplier portal's id, company name and logo to mail templates. The logo is encoded as
 * a base64 PNG string at construction. A convenience constructor takes the id from the portal
 * settings and the name and logo from the company settings. The tag methods mark only the logo for
 * base64 wrapping.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Renraro.Model;
using Renraro.Lib.Utils;
using Renraro.Utils;

namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>
    /// Provides access to domain data of a <see cref="SupplierPortal"/>.
    /// </summary>
    public class SupplierPortalModel : BaseMailTemplateModel
    {
        public readonly int Id;
        public readonly string Name;
        public readonly string Logo;

        /// <summary>
        /// Id.Value throws when the portal has no id. A null companySettings gives a null name and
        /// logo rather than an error.
        /// </summary>
        public SupplierPortalModel(ISupplierPortalGeneralSettings supplierPortal, CompanySettings companySettings) : this(supplierPortal.Id.Value, companySettings?.Name, companySettings?.Logo)
        {
        }

        public SupplierPortalModel(int id, string name, Image logo)
        {
            Id = id;
            Name = name;
            // The image is serialized to PNG bytes and then to base64, so templates receive text.
            // A null image leaves Logo null.
            Logo = logo != null ? Base64Util.ByteArrayToBase64(ImageUtil.ImageToByteArray(logo, ImageFormat.Png)) : null;
        }

        public override List<TemplateBase> GetTemplateTags(TemplateSubModel parent)
        {
            var tags = new List<TemplateBase>
            {
                new TemplateTag(parent, nameof(Id), Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(parent, nameof(Name), Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(parent, nameof(Logo), Base64Wrap.DoWrapInConvertToBase64)
            };
            return tags;
        }

        public override List<TemplateTag> GetTemplateTagsFlatten(string subModelName)
        {
            var tags = new List<TemplateTag>
            {
                new TemplateTag(null, $"{subModelName}.{nameof(Id)}", Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(null, $"{subModelName}.{nameof(Name)}", Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(null, $"{subModelName}.{nameof(Logo)}", Base64Wrap.DoWrapInConvertToBase64)
            };
            return tags;
        }

        public static SupplierPortalModel CreateEmpty()
        {
            // default gives id 0, and an empty name and null logo are used because there is no
            // image.
            return new SupplierPortalModel(default, "", null);
        }
    }
}
