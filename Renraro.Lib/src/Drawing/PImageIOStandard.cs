/*
 * Loads and saves images through GDI+ (System.Drawing) for BMP, GIF, JPG/JPEG, PNG and TIF/TIFF.
 * Loading decodes the stream and returns a bitmap copy, so the caller may close the stream
 * afterwards. Saving checks the format, builds encoder parameters for JPEG quality or TIFF
 * compression, and flattens onto a default background when the target can't keep transparency. It
 * then writes with a matching codec or, if none is found, with the built-in ImageFormat.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Assets;
using Renraro.Drawing;
using System.Drawing;
using System.Drawing.Imaging;
using Renraro.Localization;

namespace Renraro.Drawing
{
    /// <summary>
    /// Handles formats supported by the Standard .NET library (System.Drawing.Image)
    /// </summary>
    internal class PImageIOStandard : IPImageIO
    {
		/// <summary>
		/// The load and save sets are identical; IsSupportedImageFormat reads them for
		/// PImageIO.CheckIfImageFormatIsSupported.
		/// </summary>
		static readonly HashSet<PImageFormat> suportedImageFormatsForLoading = new HashSet<PImageFormat>
			{ PImageFormat.BMP, PImageFormat.GIF, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.PNG, PImageFormat.TIF, PImageFormat.TIFF };
		static readonly HashSet<PImageFormat> suportedImageFormatsForSaving = new HashSet<PImageFormat>
			{ PImageFormat.BMP, PImageFormat.GIF, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.PNG, PImageFormat.TIF, PImageFormat.TIFF };

		public PImageLibrary LibraryId
		{
			get { return PImageLibrary.NET; }
		}

		public bool IsSupportedImageFormat(PImageFormat format, bool isLoading)
        {
            return isLoading ? suportedImageFormatsForLoading.Contains(format) : suportedImageFormatsForSaving.Contains(format);
        }

        public Image LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions options = null)
        {
			// The check lets PImageFormat.Unsupported pass, so such data still reaches
			// Image.FromStream.
			PImageIO.CheckIfImageFormatIsSupported(this.LibraryId, format, isLoading: true, IsSupportedImageFormat);
            return LoadImageFromStream(stream, out outputOptions, options);
        }

        /// <summary>
        /// options is not read, and outputOptions is always a new empty instance. GDI+ needs the
        /// source stream for as long as the decoded image lives, so the image is disposed as soon
        /// as the independent copy exists.
        /// </summary>
        internal Image LoadImageFromStream(Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions options = null)
		{
			outputOptions = new PImageIOOutputOptions();

			//
			// https://stackoverflow.com/questions/26493316/why-does-the-image-fromstream-prevent-future-readings-from-the-ms/26513001#26513001
			//
			// Dispose of original Image
			//
			using (Image originalImage = Image.FromStream(stream))
			{
				//
				// Return new Image with no reference to original stream
				//	
				return createPersistantBitmapCopy(originalImage);
			}      }

		static Bitmap createPersistantBitmapCopy(Image image)
		{
            if (image.PropertyIdList.Length > 0)
            {
                int propertyItemsCount = image.PropertyItems.Length;

                // [PFN-8654] - retrieving the PropertyItems is a very time-consuming operation. We need to copy all of them when we manipulate an image and save the modified result.
                // [PFN-8654] - We will ignore this data for now
            }

			// Persistent Bitmap
			return PImaging.Copy(image);
		}

		/// <summary>
		/// All work runs synchronously and a completed task is returned; the cancellation token is
		/// not checked.
		/// </summary>
		public Task SaveImageToStreamAsync(Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            PImageIO.CheckIfImageFormatIsSupported(this.LibraryId, format, isLoading: false, IsSupportedImageFormat);

			PImageIOOptions optionsToUse = PImageIOOptions.Initialize(options);

			EncoderParameters pars = null;
            // Flattening is needed when BackColor is fully transparent (alpha 0) and the format
            // can't store transparency, which among this class's formats means only JPG/JPEG.
            // BackColor is only tested here, never drawn.
            try
            {
                // Transparency options
                bool saveWithDefaultBackdgound = (optionsToUse.BackColor.A == 0) && !PImaging.ImageFormatSupportTransparency(format);
                // BMP and GIF are always flattened, whatever BackColor is, while PNG and TIFF keep
                // their alpha. Examples: a PNG with BackColor alpha 0 is saved as is, a JPG with
                // BackColor alpha 0 is drawn onto the default colour, and a JPG with an opaque
                // BackColor is saved directly.
                switch (format)
				{
					case PImageFormat.JPG:
					case PImageFormat.JPEG:
						pars = new EncoderParameters(1);
						pars.Param[0] = new EncoderParameter(Encoder.Quality, optionsToUse.Quality);
						break;
					case PImageFormat.TIFF:
					case PImageFormat.TIF:
						pars = new EncoderParameters(1);
						pars.Param[0] = new EncoderParameter(Encoder.Compression, (int)getTiffCompressionEncoderValue(optionsToUse.TiffCompression));
						break;
					case PImageFormat.BMP:
					case PImageFormat.GIF:
						saveWithDefaultBackdgound = true;
						break;
					default:
						break;
				}

                if (saveWithDefaultBackdgound)
                    saveWithDefaultBackground(image, stream, format, pars);
                else
                    saveIt(image, stream, format, pars);
            }
            finally
            {
				// Safe to dispose here because the save above has already finished synchronously.
				pars?.Dispose();
			}

			return Task.CompletedTask;
        }

        /// <summary>
        /// NoCompression and Lzw map directly, CcittG4 throws a localised not-supported error, and
        /// any other value falls back to no compression.
        /// </summary>
        private EncoderValue getTiffCompressionEncoderValue(TiffCompression tiffCompression)
        {
            switch (tiffCompression)
            {
                // EncoderValue.CompressionNone is the same as TiffCompression.NoCompression.
                case TiffCompression.NoCompression: return EncoderValue.CompressionNone;
                case TiffCompression.Lzw: return EncoderValue.CompressionLZW;
                case TiffCompression.CcittG4: throw new Exception(LOC.TEXT(LOC.ID.TEXT_1142_TIFF_COMPRESSION_OPTION_OF_IS_NOT_SUPPORTED_IN_LIBRARY_1, tiffCompression, this.LibraryId));
                default:
                    return EncoderValue.CompressionNone;
            }
        }

        /// <summary>
        /// The temporary bitmap is cleared to the default colour, then the image is drawn over it
        /// at full size. Its resolution is copied from the source so the saved file keeps the
        /// source DPI.
        /// </summary>
        private void saveWithDefaultBackground(Image image, Stream stream, PImageFormat format, EncoderParameters pars)
        {
            // when we save an image to a format that does not support transparency
            // and look at the final image it will seem that it has some default background color
            // we go by a similar approach 
            using (var bmp = new Bitmap(image.Width, image.Height))
            {
                using (var gfx = Graphics.FromImage(bmp))
                {
                    gfx.Clear(PImageIOOptions.DEFAULT_BACKGROUND_COLOR_FOR_IMAGES_WHICH_DO_NOT_SUPPORT_TRANSPARENCY);
                    gfx.DrawImage(image, 0, 0, image.Width, image.Height);
                }

                bmp.SetResolution(image.HorizontalResolution, image.VerticalResolution);

                saveIt(bmp, stream, format, pars);
            }
        }      

        /// <summary>
        /// The codec path passes the encoder parameters. The ImageFormat fallback call takes no
        /// parameters, so quality and compression settings are not applied on that path. Formats
        /// with neither a codec nor a GDI+ ImageFormat end in a PDeveloperException, and any save
        /// error is rewrapped with its message.
        /// </summary>
        private void saveIt(Image image, Stream stream, PImageFormat format, EncoderParameters pars)
        {
            ImageCodecInfo codecInfo;
            if (PImageCodecs.TryGetCodec(format, out codecInfo))
            {
                try
                {
                    image.Save(stream, codecInfo, pars);
                }
                catch (Exception ex)
                {
                    throw new Exception("Converting binary data to image failed. Error: " + ex.Message, ex);
                }
            }
            else
            {
                ImageFormat imageFormat;
                if (!PImageIO.TryGetStandardImageFormat(format, out imageFormat))
                {
                    throw new PDeveloperException($"The Image format '{format}' is not supported by Standard .NET framework!");
                }
                try
                {
                    image.Save(stream, imageFormat);
                }
                catch (Exception ex)
                {
                    throw new Exception("Converting binary data to image failed. Error: " + ex.Message, ex);
                }
            }
        }
    }
}
