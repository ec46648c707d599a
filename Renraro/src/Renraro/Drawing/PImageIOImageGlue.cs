/*
 * Loads and saves images through the ImageGlue library. The static constructor fills the two
 * support sets and sets process-wide ImageGlue settings before the first instance is used. Loading
 * checks the format, reads an XImage from the stream, copies its colour space and ICC data into
 * the output options, draws it onto a canvas sized from the options, and returns that canvas as a
 * Bitmap. Saving wraps the Bitmap in an XImage, sets the canvas colour space, builds per-format
 * export options, encodes the whole image to a byte array and writes it to the stream
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Model;
using Renraro.Utils;
using WebSupergoo.ImageGlue7;

namespace Renraro.Drawing
{
	/// <summary>
	/// ImageGlue backend, used by default for EPS, PSD and PDF.
	/// </summary>
	internal class PImageIOImageGlue : IPImageIO
	{
		/// <summary>
		/// Both sets hold the same ten formats; SVG, WEBP and AVIF are absent, so routing them to
		/// this backend makes CheckIfImageFormatIsSupported throw.
		/// </summary>
		private static readonly HashSet<PImageFormat> suportedImageFormatsForLoading;
		private static readonly HashSet<PImageFormat> suportedImageFormatsForSaving;

		public PImageLibrary LibraryId
		{
			get
			{
				return PImageLibrary.ImageGlue;
			}
		}

		static PImageIOImageGlue()
		{
			suportedImageFormatsForLoading = new HashSet<PImageFormat>()
			{
				PImageFormat.BMP,
				PImageFormat.GIF,
				PImageFormat.JPG,
				PImageFormat.JPEG,
				PImageFormat.PNG,
				PImageFormat.EPS,
				PImageFormat.PSD,
				PImageFormat.PDF,
				PImageFormat.TIF,
				PImageFormat.TIFF,
			};
			suportedImageFormatsForSaving = new HashSet<PImageFormat>()
			{
				PImageFormat.BMP,
				PImageFormat.GIF,
				PImageFormat.JPG,
				PImageFormat.JPEG,
				PImageFormat.PNG,
				PImageFormat.EPS,
				PImageFormat.PSD,
				PImageFormat.PDF,
				PImageFormat.TIF,
				PImageFormat.TIFF,
			};
			// Runs once per process before any ImageGlue image is created, since it sits in the
			// static constructor.
			XSettings.InstallRedistributionLicense("IMAGEGLUE_REDISTRIBUTION_LICENSE_PLACEHOLDER");
			// Process-wide ImageGlue size limit, applied to every caller.
			XSettings.Config.MaxSize = 23000;
		}

		/// <summary>
		/// Passed as the delegate to PImageIO.CheckIfImageFormatIsSupported by both the load and
		/// save paths.
		/// </summary>
		public bool IsSupportedImageFormat(PImageFormat format, bool isLoading)
		{
			return isLoading ? suportedImageFormatsForLoading.Contains(format) : suportedImageFormatsForSaving.Contains(format);
		}

		/// <summary>
		/// The XImage and the canvas are both disposed when the using blocks exit, while the bitmap
		/// from canvas.ToBitmap is returned to the caller.
		/// </summary>
		public System.Drawing.Image LoadImageFromStream(PImageFormat format, System.IO.Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions options = null)
		{
			PImageIO.CheckIfImageFormatIsSupported(LibraryId, format, true, IsSupportedImageFormat);
			outputOptions = new PImageIOOutputOptions();
			PImageIOOptions imageOptions = PImageIOOptions.Initialize(options);

			// The enum name is passed as the format hint, for example PImageFormat.PDF becomes
			// "PDF".
			using (WebSupergoo.ImageGlue7.XImage img = WebSupergoo.ImageGlue7.XImage.FromStream($"{format}", stream))
			{
				// Colour information is read from the source image before it is drawn onto the
				// canvas.
				updateOutputOptions(img, outputOptions);

				using (Canvas canvas = createCanvasWithImage(img, imageOptions))
				{
					Bitmap bmp = canvas.ToBitmap();

					// Only a resolution reported by the source is copied, so the bitmap keeps its
					// default resolution otherwise.
					if (img.HRes != 0 && img.VRes != 0)
					{
						bmp.SetResolution((float)img.HRes, (float)img.VRes);
					}

					return bmp;
				}
			}
		}

		private void updateOutputOptions(WebSupergoo.ImageGlue7.XImage img, PImageIOOutputOptions outputOptions)
		{
			switch (img.ColorSpace)
			{
				case WebSupergoo.ImageGlue7.ColorSpaceType.CMYK:
					outputOptions.OriginalImageColorProfile = ColorProfile.CMYK;
					break;

				// Any colour space other than CMYK is reported as sRGB.
				case WebSupergoo.ImageGlue7.ColorSpaceType.Unspecified:
				case WebSupergoo.ImageGlue7.ColorSpaceType.RGB:
				default:
					outputOptions.OriginalImageColorProfile = ColorProfile.sRGB;
					break;
			}

			// ICC bytes are copied only when the source embeds a profile; otherwise the field
			// keeps the value set by the new PImageIOOutputOptions.
			if (img.HasColorProfile)
			{
				outputOptions.OriginalImageColorProfileIccData = img.ColorProfile;
			}
		}

		/// <summary>
		/// The image is cast to Bitmap, so any other Image subtype throws InvalidCastException
		/// before encoding starts.
		/// </summary>
		public async Task SaveImageToStreamAsync(System.Drawing.Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			PImageIO.CheckIfImageFormatIsSupported(LibraryId, format, false, IsSupportedImageFormat);

			using (WebSupergoo.ImageGlue7.XImage img = WebSupergoo.ImageGlue7.XImage.FromBitmap((Bitmap)image))
			{
				await saveImageToStreamAsync(img, stream, format, options, cancellationToken);
			}
		}

		private async Task saveImageToStreamAsync(WebSupergoo.ImageGlue7.XImage image, Stream stream, PImageFormat format, PImageIOOptions options, CancellationToken cancellationToken)
		{
			var imageOptions = PImageIOOptions.Initialize(options);

			using (WebSupergoo.ImageGlue7.Canvas canvas = new Canvas(image, true))
			{
				// TargetColorProfile is optional
				var colorProfile = imageOptions.TargetImageColorProfile == ColorProfile.Original
					? imageOptions.OriginalImageColorProfile
					: imageOptions.TargetImageColorProfile;
				// With a target of Original, the source profile decides the colour space, e.g.
				// Original with a CMYK source gives a CMYK canvas.
				canvas.Color.ColorSpace = getColorSpaceTypeFromColorProfile(colorProfile);

				// Resolution comes from the XImage built from the bitmap, so it carries the
				// bitmap's own DPI.
				var exportOptions = new XExport()
				{
					HRes = image.HRes,
					VRes = image.VRes,
				};

				// BMP, EPS and PDF have no case and export with only the resolution set.
				switch (format)
				{
					case PImageFormat.JPG:
					case PImageFormat.JPEG:
						exportOptions.Quality = Convert.ToDouble(imageOptions.Quality);
						break;

					case PImageFormat.PNG:
						exportOptions.UseAlpha = imageOptions.PngUseAlpha;
						break;

					case PImageFormat.GIF:
						exportOptions.Dither = imageOptions.GifDither;
						exportOptions.UseAlpha = imageOptions.GifUseAlpha;
						break;

					case PImageFormat.TIFF:
					case PImageFormat.TIF:
						exportOptions.UseAlpha = imageOptions.TiffUseAlpha;
						exportOptions.Compression = getTiffCompressionString(imageOptions.TiffCompression);
						// TIFF alone also takes the canvas colour space as its export colour
						// space.
						exportOptions.ColorSpace = canvas.Color.ColorSpace;
						break;

					case PImageFormat.PSD:
						exportOptions.UseAlpha = imageOptions.PsdUseAlpha;
						break;
				}

				// Cancellation is checked only before encoding; GetAs itself cannot be
				// interrupted.
				cancellationToken.ThrowIfCancellationRequested();

				// The whole encoded image is held in memory before any byte reaches the stream.
				byte[] bytes = canvas.GetAs($"{format}", exportOptions);

				// The stream is neither flushed nor disposed here; the caller owns it.
				await stream.WriteAsync(bytes, 0, bytes.Length, cancellationToken);
			}
		}

		/// <summary>
		/// Every profile except CMYK maps to RGB, e.g. AdobeRGB1998 and ProPhoto both become plain
		/// RGB.
		/// </summary>
		private WebSupergoo.ImageGlue7.ColorSpaceType getColorSpaceTypeFromColorProfile(ColorProfile colProf)
		{
			switch (colProf)
			{
				case ColorProfile.CMYK: return WebSupergoo.ImageGlue7.ColorSpaceType.CMYK;

				case ColorProfile.Original:
				case ColorProfile.sRGB:
				case ColorProfile.AdobeRGB1998:
				case ColorProfile.ProPhoto:
				default:
					return WebSupergoo.ImageGlue7.ColorSpaceType.RGB;
			}
		}

		/// <summary>
		/// ZIP is sent to ImageGlue as "deflate"; None and any unlisted value give "none".
		/// </summary>
		private string getTiffCompressionString(TiffCompression tiffCompression)
		{
			switch (tiffCompression)
			{
				case TiffCompression.LZW: return "lzw";
				case TiffCompression.ZIP: return "deflate";
				case TiffCompression.None:
				default: return "none";
			}
		}

		/// <summary>
		/// Lets native access violations raised inside ImageGlue be caught as managed exceptions
		/// under .NET Framework 4.8.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		private static Canvas createCanvasWithImage(WebSupergoo.ImageGlue7.XImage img, PImageIOOptions options)
		{
			try
			{
				// The current frame is saved so it can be restored after drawing, which selects
				// frame 1 for sizing.
				long thumbStr = img.Frame;
				img.Frame = 1;

				// Output size is taken from the first frame before the canvas is created.
				options.UpdateSize(img.Width, img.Height);

				// This assigns BackColor on the options object that was passed in, so later
				// readers of that object see the PDF background colour.
				if (img.Format == WebSupergoo.ImageGlue7.XImageLoadOptions.ModuleType.PDF)
				{
					options.BackColor = options.PdfBackgroundColor;
				}

				// Width and Height are read here after UpdateSize has set them from the first
				// frame.
				Canvas canvas = new Canvas(options.Width, options.Height, new XColor(options.BackColor));

				try
				{
					// A colour space the canvas rejects is rethrown with the list of
					// ColorSpaceType names, then wrapped again by the outer catch.
					canvas.Color.ColorSpace = img.ColorSpace;
				}
				catch (Exception ex)
				{
					string colorSpaceTypeNames = EnumUtils.GetValuesAsJoinedString(typeof(ColorSpaceType), ", ");

					string errorMessage = $"The image color space type is not supported. Supported color space types: {colorSpaceTypeNames}. Error: {ex.Message}";
					throw new Exception(errorMessage, ex);
				}

				// Multi-frame TIFF goes to mergeFrames; a single-frame TIFF takes the last branch.
				if (img.Format == WebSupergoo.ImageGlue7.XImageLoadOptions.ModuleType.TIFF && img.FrameCount > 1)
				{
					// only export the first frame for TIFF image
					mergeFrames(img, canvas);
				}
				else if (img.Format == WebSupergoo.ImageGlue7.XImageLoadOptions.ModuleType.PDF)
				{
					DrawOptions drawOptions = new DrawOptions(true);
					// options.Frame is zero-based while ImageGlue frames start at 1, so page 0
					// maps to frame 1.
					img.Frame = (options.Frame + 1);
					// PDF and GIF are scaled to the option size, whereas the last branch draws at
					// the image's native size.
					canvas.DrawImage(img, options.Width, options.Height, drawOptions);
				}
				else if (img.Format == WebSupergoo.ImageGlue7.XImageLoadOptions.ModuleType.GIF)
				{
					DrawOptions drawOptions = new DrawOptions(true);
					canvas.DrawImage(img, options.Width, options.Height, drawOptions);
				}
				else
				{
					// TiffAlphaChannel is set to 0 only in this general branch.
					DrawOptions drawOptions = new DrawOptions(true)
					{
						TiffAlphaChannel = 0,
					};
					canvas.DrawImage(img, drawOptions);
				}

				// A starting frame of 0 is not restored.
				if (thumbStr != 0 && thumbStr != img.Frame)
				{
					img.Frame = thumbStr;
				}

				return canvas;
			}
			catch (Exception ex)
			{
				// Every failure, including the colour-space error above, is wrapped, so messages
				// can nest as "ImageGlue returned an error: 'The image color space type is not
				// supported...'".
				throw new Exception("ImageGlue returned an error: '" + ex.Message + "'", ex);
			}
		}

		/// <summary>
		/// Draws frame 1 onto the canvas and no other frame; errors are wrapped in the same way as
		/// in createCanvasWithImage.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		private static void mergeFrames(WebSupergoo.ImageGlue7.XImage img, Canvas canvas)
		{
			try
			{
				DrawOptions drawTop = new DrawOptions(true);
				img.Frame = 1;
				canvas.DrawImage(img, drawTop);
			}
			catch (Exception ex)
			{
				throw new Exception("ImageGlue returned an error: '" + ex.Message + "'", ex);
			}
		}
	}
}
