/*
 * Holds three process-wide icon lists (small, large and shell), each created on first access
 * through its property. GetIconFromFileExtension takes a bare extension and resolves it through
 * the small list's extension fallback.
 */
using System.Drawing;
using Renraro.Collections;
using DevExpress.Utils;

namespace Renraro.Drawing
{
    public class XSysIcons
    {
        private static XIconList smallIcons;
        private static XIconList largeIcons;
        private static XIconList shellIcons;

        private XSysIcons()
        {
        }

        public static Image GetIconFromFileExtension(string extension)
        {
            // The dot is prepended so GetIndex sees a file-style name: pdf becomes .pdf, which
            // then maps to the cached fx.pdf entry.
            int index = SmallIcons.GetIndex("." + extension);
            return index > -1 ? SmallIcons.ImageList.Images[index] : null;
        }

        public static XIconList SmallIcons
        {
            get
            {
                if (smallIcons == null)
                {
                    smallIcons = new XIconList(IconSize.Small);
                }
                return smallIcons;
            }
        }
        public static XIconList LargeIcons
        {
            get
            {
                if (largeIcons == null)
                {
                    largeIcons = new XIconList(IconSize.Large);
                    // Large icons are scaled into 32 by 32 pixel slots.
                    largeIcons.ImageList.ImageSize = new Size(32, 32);
                }
                return largeIcons;
            }
        }
        public static XIconList ShellIcons
        {
            get
            {
                if (shellIcons == null)
                {
                    shellIcons = new XIconList(IconSize.Shell);
                }
                return shellIcons;
            }
        }
    }
}
