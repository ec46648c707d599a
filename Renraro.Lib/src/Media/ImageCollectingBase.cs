/*
 * Loads one image per given name from this assembly's embedded resources into a dictionary, and
 * serves them by enum member. Subclasses pass their enum's member names, so GetImageByName finds
 * each entry under the same text that ToString gives for the member.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Renraro.Media
{
    public abstract class ImageCollectingBase
    {

        protected Dictionary<string, Image> imageDictionary = new Dictionary<string, Image>(System.StringComparer.CurrentCultureIgnoreCase);

        protected ImageCollectingBase(string[] ImageName)
        {
            // The prefix comes from the runtime subclass name, for example
            // "Renraro.Media._Resources.DashboardsCollection".
            var resourcePath = "Renraro.Media._Resources." + GetType().Name;
            var assembly = Assembly.GetExecutingAssembly();
            this.imageDictionary = new Dictionary<string, Image>();

            foreach (var imageName in ImageName)
            {
                // Takes the first resource whose name starts with the prefix, the image name and a
                // dot, so any file extension matches.
                var resourceName = assembly.GetManifestResourceNames()
                                           .Where(n => n.StartsWith(resourcePath + "." + imageName + "."))
                                           .FirstOrDefault();
                // A missing resource leaves resourceName null, which makes
                // GetManifestResourceStream throw ArgumentNullException. That exception is caught,
                // so the image is skipped and GetImageByName returns null for it.
                try
                {
                    using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                    {
                        Image image;
                        using (Bitmap source = new Bitmap(stream))
                        {
                            // Copies into a second Bitmap so the stream can be disposed, since a
                            // Bitmap loaded from a stream needs that stream to stay open.
                            image = new Bitmap(source);
                        }
                        this.imageDictionary.Add(imageName, image);
                    }
                }
                catch (System.ArgumentNullException)
                {
                }
            }
        }

        public Image GetImageByName(System.Enum imageName)
        {
            return this.imageDictionary.ContainsKey(imageName.ToString()) ? this.imageDictionary[imageName.ToString()] : null;
        }
    }

}
