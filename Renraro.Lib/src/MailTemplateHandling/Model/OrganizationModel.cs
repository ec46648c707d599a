using Renraro.Lib.Utils;
using Renraro.Model;
using Renraro.Utils;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>
    /// Organization fields for templates. The logo is held as a base64 string, not as an Image.
    /// </summary>
    public class OrganizationModel : BaseMailTemplateModel
    {
        public readonly int? Id;
        public readonly string Abbreviation;
        public readonly string Name;
        public readonly string Logo;

        public static OrganizationModel CreateEmpty()
        {
            var result = new OrganizationModel(null, "", "", null);
            return result;
        }

        /// <summary>
        /// organization must be non-null, because its members are read directly.
        /// </summary>
        public OrganizationModel(IOrganization organization) : this(organization.Id, organization.Abbreviation, organization.Name, organization.Logo) { }

        public OrganizationModel(int? id, string abbreviation, string name, Image logo)
        {
            Id = id;
            Abbreviation = abbreviation;
            Name = name;
            // Any input format is re-encoded as PNG before base64 encoding. A null logo stays null
            // rather than becoming an empty string.
            Logo = logo != null ? Base64Util.ByteArrayToBase64(Renraro.Utils.ImageUtil.ImageToByteArray(logo, ImageFormat.Png)) : null;
        }

        public override List<TemplateBase> GetTemplateTags(TemplateSubModel parent)
        {
            var list = new List<TemplateBase>();
            list.Add(new TemplateTag(parent, nameof(Id), Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(Abbreviation), Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(Name), Base64Wrap.DoNotWrapInConvertToBase64));
            // Only Logo is marked for base64 wrapping, because it alone holds encoded image data.
            list.Add(new TemplateTag(parent, nameof(Logo), Base64Wrap.DoWrapInConvertToBase64));
            return list;
        }

        /// <summary>
        /// Names are "&lt;subModelName&gt;.&lt;field&gt;" literals, so they must be kept in step
        /// with the fields and with GetTemplateTags by hand.
        /// </summary>
        public override List<TemplateTag> GetTemplateTagsFlatten(string subModelName)
        {
            var list = new List<TemplateTag>();
            list.Add(new TemplateTag(null, subModelName + ".Id", Base64Wrap.DoNotWrapInConvertToBase64)); // Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".Abbreviation", Base64Wrap.DoNotWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".Name", Base64Wrap.DoNotWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".Logo", Base64Wrap.DoWrapInConvertToBase64));// Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            return list;
        }
    }
}
