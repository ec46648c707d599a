/*
 * Keeps a lazily created DevExpress image collection and a key-to-position map, so callers can
 * register icons or images by name and fetch them by key or by index. GetIndex falls back to a
 * per-extension key and creates that icon on first use, so a file name needs no prior Set.
 */
using System.Drawing;
using System.IO;
using System.Collections;
using Renraro.Collections;
using DevExpress.Utils;

namespace Renraro.Drawing
{
    public sealed class XIconList
    {
        private IconSize iconSize;
        private ImageCollection imageList;
        private NameObjectCollection indexes = new NameObjectCollection();
        private Hashtable indexesOFF = new Hashtable();

        internal XIconList(IconSize iconSize)
        {
            this.iconSize = iconSize;
        }

        /// <summary>
        /// An existing key is removed first, so the new image is appended at the end and the key
        /// then points to the last position.
        /// </summary>
        public void Set(string key, Icon icon)
        {
            if (indexes[key] != null)
                Remove(key);

            ImageList.AddImage(icon.ToBitmap());
            indexes[key] = ImageList.Images.Count - 1;
        }
        public void Set(string key, Image image)
        {
            if (indexes[key] != null)
                Remove(key);

            ImageList.Images.Add(image);
            indexes[key] = ImageList.Images.Count - 1;
        }
        public void Remove(string key)
        {
            RemoveAt((int)indexes[key]);
        }
        /// <summary>
        /// Shifts every stored position above index down by one, which keeps the map in line with
        /// the image collection after the removal.
        /// </summary>
        public void RemoveAt(int index)
        {
            for (int i = 0; i < indexes.Count; i++)
            {
                int entryIndex = (int)indexes[i];
                if (entryIndex > index)
                    indexes[i] = entryIndex - 1;
            }
            indexes.RemoveAt(index);
            ImageList.Images.RemoveAt(index);
        }

        /// <summary>
        /// Example: for an unregistered report.pdf the key becomes fx.pdf, and a name without an
        /// extension maps to fx.noextension. The fallback icon is fetched once and cached under
        /// that key.
        /// </summary>
        public int GetIndex(string key)
        {
            if (indexes[key] == null)
            {
                key = Path.GetExtension(key);
                if (key != "")
                {
                    key = "fx" + key;
                }
                else
                {
                    key = "fx.noextension";
                }

                if (indexes[key] == null)
                {
                    Set(key, PIcons.GetFileTypeIcon(key, iconSize));
                }
            }
            return (int)indexes[key];
        }
        public Image Get(string key)
        {
            return ImageList.Images[GetIndex(key)];
        }

        public void Clear()
        {
            indexes.Clear();
            ImageList.Images.Clear();
        }

        public ImageCollection ImageList
        {
            get
            {
                if (imageList == null)
                {
                    imageList = new ImageCollection();
                    imageList.TransparentColor = Color.Transparent;
                }
                return imageList;
            }
        }

    }
}
