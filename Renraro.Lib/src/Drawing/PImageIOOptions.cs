using System;
using System.Drawing;
using Renraro.Utils;

namespace Renraro.Drawing
{
    public class PImageIOOptions
    {
        public static Color DEFAULT_BACKGROUND_COLOR_FOR_IMAGES_WHICH_DO_NOT_SUPPORT_TRANSPARENCY = Color.White;

        /// <summary>
        /// Alpha is 0, so the default background is fully transparent.
        /// </summary>
        public static Color DEFAULT_BACKGROUND_COLOR = Color.FromArgb(0, 0, 0, 0);
        public static Color DEFAULT_CANVAS_COLOR = Color.FromArgb(0, 0, 0, 0);

        public const int DEFAULT_QUALITY = 100;
        public const TiffCompression DEFAULT_TIFF_COMPRESSION_METHOD = TiffCompression.Lzw;
        public const ColorProfile DEFAULT_ORIGINAL_IMAGE_COLOR_PROFILE = ColorProfile.RGB;
        public const ColorProfile DEFAULT_TARGET_IMAGE_COLOR_PROFILE = ColorProfile.Original;

        private int quality = DEFAULT_QUALITY;

        /// <summary>
        /// Gets or sets the width that the image will be transformed to.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height that the image will be transformed to.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the frame that must be transformed
        /// </summary>
        public int Frame { get; set; }

        /// <summary>
        /// Gets or sets whether to stretch the frame to the exact Width and Height
        /// </summary>
        public bool StretchToExactSize { get; set; }

        /// <summary>
        /// Gets or sets the background color of the transformed image. Please note if the image's file format
        /// does not support transparency, this color will be ignored.
        /// </summary>
        public Color BackColor { get; set; } = DEFAULT_BACKGROUND_COLOR;

        /// <summary>
        /// Gets or sets the original image color profile.
        /// </summary>
        public ColorProfile OriginalImageColorProfile { get; set; } = DEFAULT_ORIGINAL_IMAGE_COLOR_PROFILE;
        public ColorProfile TargetImageColorProfile { get; set; }

        /// <summary>
        /// Gets or sets the background PDF frame color. Viewing a pdf page without a bg canvas equivalent to viewing a pdf page with transparent bg.
        /// </summary>
        public Color PdfBackgroundColor { get; set; } = Color.White;

        /// <summary>
        /// Gets or sets quality of the resulting image.
        /// </summary>
        public int Quality
        {
            get => quality;
            // Out-of-range values reset to 100 and are not clamped, so both 150 and -5 become 100.
            set => quality = (value >= 0 && value <= DEFAULT_QUALITY) ? value : DEFAULT_QUALITY;
        }

        /// <summary>
        /// Gets or sets whether to use PNG transparency (alpha) if present.
        /// </summary>
        public bool PngUseAlpha { get; set; } = true;

        /// <summary>
        /// Gets or sets whether to use TIFF transparency (alpha) if present.
        /// </summary>
        public bool TiffUseAlpha { get; set; } = true;

        /// <summary>
        /// Gets or sets the TIFF Compression method of the resulting image.
        /// </summary>
        public TiffCompression TiffCompression { get; set; } = DEFAULT_TIFF_COMPRESSION_METHOD;

        /// <summary>
        /// Gets or sets whether to use GIF dithering when converting to 256 colors.
        /// </summary>
        public bool GifDither { get; set; } = true;

        /// <summary>
        /// Gets or sets whether to use GIF transparency (alpha) if present.
        /// </summary>
        public bool GifUseAlpha { get; set; }

        /// <summary>
        /// Gets or sets whether to use PSD transparency (alpha) if present.
        /// </summary>
        public bool PsdUseAlpha { get; set; }

        internal static PImageIOOptions Initialize(PImageIOOptions inOptions)
        {
            // Null gives defaults and anything else gives a copy. Later UpdateSize or BackColor
            // changes therefore never reach the caller's object.
            return inOptions == null ? new PImageIOOptions() : inOptions.Clone();
        }

        /// <summary>
        /// A zero Width or Height means use the source size. Unless StretchToExactSize is set, the
        /// source is then fitted inside Width x Height with its aspect ratio kept. For example, a
        /// 2000x1000 source with Width 500 and Height 0 gives a 500x1000 box, scale 0.25 and a
        /// result of 500x250. After one call both values are nonzero, so a second call only refits.
        /// </summary>
        public void UpdateSize(int defaultWidth, int defaultHeight)
        {
            if (Width == 0)
                Width = defaultWidth;

            if (Height == 0)
                Height = defaultHeight;

            if (!StretchToExactSize)
            {
                var size = PImageCalc.CalcFitSize(new Size(defaultWidth, defaultHeight), new Size(Width, Height));
                Width = size.Width;
                Height = size.Height;
            }
        }

        /// <summary>
        /// Any property added to this class must also be copied here, or Initialize silently drops
        /// it.
        /// </summary>
        public PImageIOOptions Clone()
        {
            var options = new PImageIOOptions()
            {
                Width = this.Width,
                Height = this.Height,
                StretchToExactSize = this.StretchToExactSize,
                Frame = this.Frame,
                BackColor = this.BackColor,
                PdfBackgroundColor = this.PdfBackgroundColor,
                Quality = this.Quality,
                PngUseAlpha = this.PngUseAlpha,
                TiffUseAlpha = this.TiffUseAlpha,
                TiffCompression = this.TiffCompression,
                GifUseAlpha = this.GifUseAlpha,
                GifDither = this.GifDither,
                PsdUseAlpha = this.PsdUseAlpha,
                OriginalImageColorProfile = this.OriginalImageColorProfile,
                TargetImageColorProfile = this.TargetImageColorProfile,
            };

            return options;
        }

        public static PImageIOOptions GetImageIOOptionsForSpecialFormats(PImageFormat imgFormat, Size fitSize)
        {
            var imageOptions = new PImageIOOptions();

            // Only EPS and PDF get a size. With Width and Height at zero this sets them to fitSize
            // unchanged, so 800x600 stays 800x600. Other formats keep zeros and take the source
            // size when loaded.
            if (imgFormat == PImageFormat.EPS || imgFormat == PImageFormat.PDF)
                imageOptions.UpdateSize(fitSize.Width, fitSize.Height);

            return imageOptions;
        }

        public static Color GetBackgroundColorFromString(string backgroundColor)
        {
            // Null or empty text gives the transparent default, and any other text is parsed by
            // GraphicsUtils.
            return !string.IsNullOrEmpty(backgroundColor)
                   ? GraphicsUtils.GetColorFromHexCode(backgroundColor)
                   : DEFAULT_BACKGROUND_COLOR;
        }

        public static Color GetCanvasColorFromString(string canvasColor)
        {
            return !string.IsNullOrEmpty(canvasColor)
                   ? GraphicsUtils.GetColorFromHexCode(canvasColor)
                   : DEFAULT_CANVAS_COLOR;
        }

        public static TiffCompression GetTiffCompressionFromString(string tiffCompressionString)
        {
            // Names match without regard to case. Null, empty or unknown names give Lzw.
            // Enum.TryParse also accepts numeric text, even numbers that match no member.
            return Enum.TryParse(tiffCompressionString ?? "", true, out TiffCompression tiffCompression)
                   ? tiffCompression
                   : DEFAULT_TIFF_COMPRESSION_METHOD;
        }

        public static ColorProfile GetColorProfileFromString(string colorProfileString)
        {
            // Unparsable text falls back to Original, which means the source profile is kept.
            return Enum.TryParse(colorProfileString ?? "", true, out ColorProfile colorProfile)
                   ? colorProfile
                   : DEFAULT_TARGET_IMAGE_COLOR_PROFILE;
        }
    }
}
