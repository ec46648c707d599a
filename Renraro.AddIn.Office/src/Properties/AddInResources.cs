/*
 * Loads images from the embedded resources through one shared ResourceManager. Each property
 * passes its own name through nameof, so a property name must match its resource key exactly, and
 * every read calls GetObject again.
 */
using System.Drawing;
using System.Resources;

namespace Renraro.AddIn.Office.Properties
{
    /// <summary>
    /// The add-in's images, read from the embedded AddInResources.resx.
    /// </summary>
    internal static class AddInResources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Renraro.AddIn.Office.Properties.AddInResources", typeof(AddInResources).Assembly);

        /// <summary>
        /// GetObject returns null for an unknown name, and the cast passes that null through; a
        /// resource of another type makes the cast throw InvalidCastException.
        /// </summary>
        private static Image image(string name) => (Image)resourceManager.GetObject(name);

        internal static Image search => image(nameof(search));
        internal static Image Table => image(nameof(Table));
        internal static Image ClearResults => image(nameof(ClearResults));
        internal static Image ClearResults1 => image(nameof(ClearResults1));
        internal static Image Renraro53x14 => image(nameof(Renraro53x14));
        internal static Image insertTable => image(nameof(insertTable));
        internal static Image insertTable90 => image(nameof(insertTable90));
        internal static Image Save => image(nameof(Save));
    }
}
