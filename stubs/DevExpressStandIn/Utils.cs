// Stand-in for the commercial control library (not served), written for running this project here.
// Appearance settings, image collection, look-and-feel and skin registration on plain WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Colours, font and text alignment an editor or a tree part is drawn with.</summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; } = Color.Empty;
        public Font Font { get; set; } = System.Windows.Forms.Control.DefaultFont;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public void Reset()
        {
            BackColor = Color.Empty;
            Font = System.Windows.Forms.Control.DefaultFont;
            Options.UseBackColor = Options.UseTextOptions = false;
            TextOptions.HAlignment = HorzAlignment.Default;
        }
    }

    /// <summary>A list of images; AddImage brings each image to ImageSize.</summary>
    public class ImageCollection : Component
    {
        public List<Image> Images { get; } = new List<Image>();
        public Size ImageSize { get; set; } = new Size(16, 16);
        public Color TransparentColor { get; set; }

        public void AddImage(Image image)
        {
            Images.Add(image.Size == ImageSize ? image : new Bitmap(image, ImageSize));
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        /// <summary>Kept as set; the plain WinForms controls here have no skins to switch to.</summary>
        public string SkinName { get; set; } = "";
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}

namespace DevExpress.UserSkins
{
    public static class OfficeSkins
    {
        /// <summary>No skins exist here to register.</summary>
        public static void Register() { }
    }
}

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarButtonItem item) { Item = item; }
        public BarButtonItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A toolbar button's state; no bar draws it or raises ItemClick here.</summary>
    public class BarButtonItem : Component
    {
        public event ItemClickEventHandler ItemClick;
        public bool Enabled { get; set; } = true;
        public BarItemVisibility Visibility { get; set; }
        public BarButtonStyle ButtonStyle { get; set; }
        public bool Down { get; set; }
    }
}
