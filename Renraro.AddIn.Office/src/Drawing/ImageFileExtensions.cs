using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Renraro.Drawing
{
    public static class ImageFileExtensions
    {
        /// <summary>
        /// Saves the image as a temporary PNG file, hands its path to the action, and deletes the file afterwards.
        /// </summary>
        public static void ActionAsFile(this Image image, Action<string> action)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            try
            {
                image.Save(file, ImageFormat.Png);
                action(file);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
