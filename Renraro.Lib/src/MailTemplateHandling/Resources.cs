/*
 * Loads images embedded in this assembly under the "Renraro.MailTemplate.Resources.Images" prefix.
 * Each getter reads the resource bytes and decodes a new Image on every call.
 */
using Renraro.Model;
using Renraro.Utils;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Renraro.MailTemplateHandling
{
    public static class Resources
    {
        private const string resourcePath = "Renraro.MailTemplate.Resources.Images";

        public static Image GetRenraroLogo()
        {
            var result = getImageFromResource("Renraro.png");
            return result;
        }

        public static Image GetRenraroDarkModeLogo()
        {
            var result = getImageFromResource("RenraroDarkMode.png");
            return result;
        }

        public static Image GetNoCompanyLogo()
        {
            var result = getImageFromResource("NoCompanyLogo.png");
            return result;
        }
        public static Image GetAcmeCorporationLogo()
        {
            var result = getImageFromResource("Acme Corporation.jpg");
            return result;
        }

        private static Image getImageFromResource(string name)
        {
            var bytes = getResourceAsBytesArray(name);
            var result = ImageUtil.ByteArrayToImage(bytes);
            return result;
        }

        /// <summary>
        /// The full name is the prefix, a dot and the file name, such as
        /// "Renraro.MailTemplate.Resources.Images.Renraro.png". The stream is copied into memory so
        /// that a plain byte array can be returned, and both streams are disposed on exit.
        /// </summary>
        private static byte[] getResourceAsBytesArray(string resourceName)
        {
            using (var manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcePath + "." + resourceName))
            {
                using (var memoryStream = new MemoryStream())
                {
                    manifestResourceStream.CopyTo(memoryStream);
                    return memoryStream.ToArray();
                }
            }
        }
    }
}
