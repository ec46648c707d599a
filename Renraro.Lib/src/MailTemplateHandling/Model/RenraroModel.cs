/*
 * Branding sub-model with a fixed product name and the light and dark logos, each read from
 * embedded images and stored as base64-encoded PNG text.
 */
using Renraro.Lib.Utils;
using Renraro.Utils;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Renraro.MailTemplateHandling.Model
{
    public class RenraroModel : BaseMailTemplateModel
    {
        public readonly string Name;
        public readonly string Logo;
        public readonly string LogoDarkMode;

        /// <summary>
        /// Same as the constructor, so even an empty model loads and encodes both logos.
        /// </summary>
        public static RenraroModel CreateEmpty()
        {
            var result = new RenraroModel();
            return result;
        }

        public RenraroModel()
        {
            Name = "Renraro";
            // The image is re-encoded as PNG, whatever its embedded format, before base64
            // conversion.
            Logo = Base64Util.ByteArrayToBase64(ImageUtil.ImageToByteArray(Resources.GetRenraroLogo(), ImageFormat.Png));
            LogoDarkMode = Base64Util.ByteArrayToBase64(ImageUtil.ImageToByteArray(Resources.GetRenraroDarkModeLogo(), ImageFormat.Png));
        }

        public override List<TemplateBase> GetTemplateTags(TemplateSubModel parent)
        {
            var list = new List<TemplateBase>();
            // Both logo tags carry DoWrapInConvertToBase64; the name tag does not.
            list.Add(new TemplateTag(parent, nameof(Name), Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(Logo), Base64Wrap.DoWrapInConvertToBase64));
            list.Add(new TemplateTag(parent, nameof(LogoDarkMode), Base64Wrap.DoWrapInConvertToBase64));
            return list;
        }

        /// <summary>
        /// Names are prefixed with subModelName, so passing "Renraro" yields "Renraro.Name",
        /// "Renraro.Logo" and "Renraro.LogoDarkMode".
        /// </summary>
        public override List<TemplateTag> GetTemplateTagsFlatten(string subModelName)
        {
            var list = new List<TemplateTag>();
            list.Add(new TemplateTag(null, subModelName + ".Name", Base64Wrap.DoNotWrapInConvertToBase64));
            list.Add(new TemplateTag(null, subModelName + ".Logo", Base64Wrap.DoWrapInConvertToBase64));   // Have to redefine the tags because Fluid doesn't seem to support updating parent names.
            list.Add(new TemplateTag(null, subModelName + ".LogoDarkMode", Base64Wrap.DoWrapInConvertToBase64));
            return list;
        }
    }
}
