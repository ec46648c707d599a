using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Renraro.Utils;

namespace Renraro.Drawing;

/// <summary>
/// Input settings for loading and saving images; instances are cloned before use so the caller's
/// copy is not changed.
/// </summary>
public class PImageIOOptions
{
    public const int DEFAULT_QUALITY = 100;
    public const TiffCompression DEFAULT_TIFF_COMPRESSION_METHOD = TiffCompression.LZW;
    public const ColorProfile DEFAULT_ORIGINAL_IMAGE_COLOR_PROFILE = ColorProfile.sRGB;
    public const ColorProfile DEFAULT_TARGET_IMAGE_COLOR_PROFILE = ColorProfile.Original;

    /// <summary>
    /// if either Width or Height is 0 the image is not resized
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// if either Width or Height is 0 the image is not resized
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// Frame index for multi-frame sources; it is copied by Clone like the other settings.
    /// </summary>
    public int Frame { get; set; }

    /// <summary>
    /// Stretch (distort) image to exactly the size of the container or keep aspect ratio?
    /// </summary>
    public bool StretchToExactSize { get; set; }


    /// <summary>
    /// The resulting image's colour profile.
    /// </summary>
    public ColorProfile TargetImageColorProfile { get; set; }

    /// <summary>
    /// Sets or gets background color of the produced images.
    /// </summary>
    public Color BackColor { get; set; } = DEFAULT_BACKGROUND_COLOR;
    public static Color DEFAULT_BACKGROUND_COLOR_FOR_IMAGES_WHICH_DO_NOT_SUPPORT_TRANSPARENCY = Color.White;
    /// <summary>
    /// Fully transparent black, so images are produced with a see-through background unless a
    /// colour is given.
    /// </summary>
    public static Color DEFAULT_BACKGROUND_COLOR = Color.FromArgb(alpha: 0, red: 0, green: 0, blue: 0);
    public static Color DEFAULT_CANVAS_COLOR = Color.FromArgb(alpha: 0, red: 0, green: 0, blue: 0);

    /// <summary>
    /// Colour profile of the original image.
    /// </summary>
    public ColorProfile OriginalImageColorProfile { get; set; } = DEFAULT_ORIGINAL_IMAGE_COLOR_PROFILE;

    /// <summary>
    /// Sets or gets image quality for generating JPEG images.
    /// </summary>
    /// <remarks><para>The property is only used when generating JPEG images and in SaveAs methods where there is no need to specify save format.</para>
    /// <para>Values from 0 (lowest) to 100 (highest) inclusive are accepted and any other values will be ignored.</para></remarks>
    private int quality = DEFAULT_QUALITY;
    public int Quality
    {
        get
        {
            return quality;
        }
        // Values outside 0..100 fall back to 100 rather than being clamped, e.g. 150 and -5 both
        // give 100.
        set { quality = value >= 0 && value <= DEFAULT_QUALITY ? value : DEFAULT_QUALITY; }
    }

    /// <summary>
    /// Sets or gets background color of the pdf images.
    /// </summary>
    public Color PdfBackgroundColor { get; set; } = Color.White;

    #region GIF
    public bool GifDither { get; set; } = true;
    public bool GifUseAlpha { get; set; } = false;
    #endregion

    #region PNG
    public bool PngUseAlpha { get; set; } = true;
    #endregion

    #region PSD
    public bool PsdUseAlpha { get; set; } = false;
    #endregion

    #region TIFF
    public bool TiffUseAlpha { get; set; } = true;
    public TiffCompression TiffCompression { get; set; } = DEFAULT_TIFF_COMPRESSION_METHOD;
    #endregion

    #region Private and static functions
    /// <summary>
    /// A null argument gives defaults; otherwise a clone is returned so later changes such as
    /// UpdateSize never touch the caller's object.
    /// </summary>
    internal static PImageIOOptions Initialize(PImageIOOptions inOptions)
    {
        return inOptions is null ? new PImageIOOptions() : inOptions.Clone();
    }


    /// <summary>
    /// Updates the size of the image to fit optionally into defaultWidth and defaultHeight.
    /// </summary>
    /// <param name="defaultWidth">Default with.</param>
    /// <param name="defaultHeight">Default height.</param>
    public void UpdateSize(int defaultWidth, int defaultHeight)
    {
        // A zero dimension takes the default, so 0x0 with defaults 800x600 becomes 800x600 before
        // fitting.
        if (Width == 0)
        {
            Width = defaultWidth;
        }
        if (Height == 0)
        {
            Height = defaultHeight;
        }

        // Without stretching, the requested box is reduced to a size that keeps the aspect ratio
        // of the default size.
        if (!StretchToExactSize)
        {
            var outSize = PImageCalc.CalcFitSize(new Size(defaultWidth, defaultHeight), new Size(Width, Height));
            Width = outSize.Width;
            Height = outSize.Height;
        }
    }

    /// <summary>
    /// Every settable property has to be listed here, or Initialize silently resets it to its
    /// default.
    /// </summary>
    public PImageIOOptions Clone()
    {
        var clone = new PImageIOOptions();

        clone.Width = Width;
        clone.Height = Height;
        clone.StretchToExactSize = StretchToExactSize;
        clone.Frame = Frame;
        clone.BackColor = BackColor;
        clone.PdfBackgroundColor = PdfBackgroundColor;
        clone.Quality = Quality;
        clone.PngUseAlpha = PngUseAlpha;
        clone.TiffUseAlpha = TiffUseAlpha;
        clone.TiffCompression = TiffCompression;
        clone.GifUseAlpha = GifUseAlpha;
        clone.GifDither = GifDither;
        clone.PsdUseAlpha = PsdUseAlpha;
        clone.OriginalImageColorProfile = OriginalImageColorProfile;
        clone.TargetImageColorProfile = TargetImageColorProfile;

        return clone;
    }

    public static PImageIOOptions GetImageIOOptionsForSpecialFormats(PImageFormat imgFormat, Size fitSize)
    {
        var imageOptions = new PImageIOOptions();
        // Only PDF and EPS get a target size; other formats keep 0x0, which means no resizing.
        if ((imgFormat == PImageFormat.PDF) || (imgFormat == PImageFormat.EPS))
        {
            imageOptions.UpdateSize(fitSize.Width, fitSize.Height);
        }

        return imageOptions;
    }

    public static Color GetBackgroundColorFromString(string backgroundColor)
    {
        // Null or empty text gives the transparent default instead of reaching the hex parser.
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
        // Parsing ignores case; null, empty or unknown text gives LZW.
        if (!Enum.TryParse(tiffCompressionString ?? "", true, out TiffCompression tiffCompression))
        {
            return DEFAULT_TIFF_COMPRESSION_METHOD;
        }

        return tiffCompression;
    }

    public static ColorProfile GetColorProfileFromString(string colorProfileString)
    {
        // Unknown or empty text gives Original, so the colour profile is left unchanged.
        if (!Enum.TryParse(colorProfileString ?? "", true, out ColorProfile colorProfile))
        {
            return ColorProfile.Original;
        }

        return colorProfile;
    }

    #endregion
}

/// <summary>
/// Information taken from a loaded image; Clone copies the ICC byte array so the two objects do not
/// share it.
/// </summary>
public class PImageIOOutputOptions
{
    internal static PImageIOOutputOptions Initialize(PImageIOOutputOptions inOptions)
    {
        return inOptions is null ? new PImageIOOutputOptions() : inOptions.Clone();
    }

    public PImageIOOutputOptions Clone()
    {
        var clone = new PImageIOOutputOptions();

        clone.OriginalImageColorProfile = OriginalImageColorProfile;
        clone.OriginalImageColorProfileIccData = OriginalImageColorProfileIccData?.ToArray();

        return clone;
    }

    public ColorProfile OriginalImageColorProfile = ColorProfile.sRGB;
    public byte[] OriginalImageColorProfileIccData;
}
