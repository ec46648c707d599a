using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Renraro.Drawing
{
	/// <summary>
	/// Wraps a possibly multi-page bitmap. CurrentPage moves the bitmap's active frame.
	/// </summary>
	public class TifImage
	{
		public Bitmap Bitmap
        {
			get
            {
				return bitmap;
            }
        }

		public int PageCount
        {
			get
			{
				return bitmap.GetFrameCount(FrameDimension.Page);
			}
        }

		public int CurrentPage
		{
			get
			{
				return currentPage;
			}
			set
			{
				// The frame is selected before the field is stored, so if selection throws,
				// currentPage keeps its old value.
				bitmap.SelectActiveFrame(FrameDimension.Page, value);
				currentPage = value;
			}
		}

		/// <summary>Saves the TIF multipage-image to the file in the filePath</summary>
		/// <param name="filePath">The filepath to save to</param>
		public void Save(string filePath)
		{
			// save the current page
			int tmpPage = CurrentPage;
			// The static Save leaves the active frame on the last page, so the caller's page is
			// selected again afterwards.
			Save(bitmap, filePath);
			CurrentPage = tmpPage;
		}

		public static void Save(Bitmap bitmap, string filePath)
		{
			EncoderParameters encoderParams = new EncoderParameters(2);
			encoderParams.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long) EncoderValue.MultiFrame);
			encoderParams.Param[1] = new EncoderParameter(Encoder.Compression, (long) EncoderValue.CompressionCCITT4);

			// The first page opens the file with MultiFrame. The later pages are appended by
			// SaveAdd with FrameDimensionPage.
			bitmap.SelectActiveFrame(FrameDimension.Page, 0);
			bitmap.Save(filePath, getTiffCodec(), encoderParams);

			encoderParams.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long) EncoderValue.FrameDimensionPage);
			int frameCount = bitmap.GetFrameCount(FrameDimension.Page);
			for(int i = 1; i < frameCount; i++)
			{
				bitmap.SelectActiveFrame(FrameDimension.Page, i);
				bitmap.SaveAdd(bitmap, encoderParams);
			}

			encoderParams.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long) EncoderValue.Flush);
			bitmap.SaveAdd(encoderParams);
		}

		public static void Save(Bitmap[] bms, string filePath)
		{
			// A null or empty array writes no file.
			if (bms == null || bms.Length == 0)
			{
				return;
			}

			//
			// izvrsava se konverzija svih stranica u 1-bitne Bitmap-ove (bi-tonalne)
			//
			var bits = new Bitmap[bms.Length];
			int i;
			for (i = 0; i < bits.Length; i++)
			{
				// Null entries stay null in bits and are skipped when the pages are appended.
				if (bms[i] != null)
				{
					bits[i] = ConvertToBiTonal(bms[i]);
				}
			}

			// The first page is the bitmap that opens the file, and every later page is appended
			// through it.
			Bitmap sourceBits = bits[0];

			// A single page is saved without a SaveFlag, so there is no multi-frame save to flush.
			if (bits.Length == 1)
			{
				EncoderParameters encoderParam = new EncoderParameters(1);
				encoderParam.Param[0] = new EncoderParameter(Encoder.Compression, (long) EncoderValue.CompressionCCITT4);
				sourceBits.Save(filePath, getTiffCodec(), encoderParam);
				return;
			}

			//
			// postavljanje parametra pri snimanju - alocira se 2 parametra
			//
			EncoderParameters encoderParams = new EncoderParameters(2);

			//
			// prvi slog je oznacen sa MULTIFRAME, sto znaci da ce biti vise slogova
			//
			encoderParams.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long) EncoderValue.MultiFrame);

			//
			// na svakom sloju se koristi definisana kompresija
			//
			encoderParams.Param[1] = new EncoderParameter(Encoder.Compression, (long) EncoderValue.CompressionCCITT4);

			//
			// izvrsava se selektovanje prve stranice, snimaju se codec
			//
			sourceBits.SelectActiveFrame(FrameDimension.Page, 0);
			sourceBits.Save(filePath, getTiffCodec(), encoderParams);

			encoderParams.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long) EncoderValue.FrameDimensionPage);

			//
			// dobija se broj stranica za snimanje
			//
			int frameCount = bits.Length;

			//
			// ide se za jedny uvecanjem stranice, pocev od druge, jer je prva vec snimljena u TIF format iznad
			//
			for (int frmIndx = 1; frmIndx < frameCount; frmIndx++)
			{
				if (bits[frmIndx] != null)
				{
					sourceBits.SaveAdd(bits[frmIndx], encoderParams);
				}
			}

			//
			// SaveFlag flush
			//
			encoderParams.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long) EncoderValue.Flush);
			// Flush ends the multi-frame save so the file is finalised after the last appended
			// page.
			sourceBits.SaveAdd(encoderParams);
		}

		/// <summary>
		/// Returns a new 1bpp bitmap. The original is never disposed here and stays owned by the
		/// caller.
		/// </summary>
		public static Bitmap ConvertToBiTonal(Bitmap original)
		{
			//
			// Copies the original bitmap to a 32 bits bitmap
			//

			Bitmap source;
			// Copying to 32bppArgb lets the loop below assume 4 bytes per pixel. Copying the
			// resolution makes DrawImageUnscaled draw the image at 1:1 pixel size.
			if (original.PixelFormat != PixelFormat.Format32bppArgb)
			{
				source = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
				source.SetResolution(original.HorizontalResolution, original.VerticalResolution);
				using (Graphics graphincs = Graphics.FromImage(source))
				{
					graphincs.DrawImageUnscaled(original, 0, 0);
				}
			}
			else
			{
				source = original;
			}

			//
			// lock bytes and get byte[]
			//
			var sourceData = source.LockBits(
				new Rectangle(0, 0, source.Width, source.Height),
				ImageLockMode.ReadOnly,
				PixelFormat.Format32bppArgb);

			// Stride can include row padding, so buffers are sized as Stride*Height and each row
			// starts at row*Stride.
			int bytes = sourceData.Stride * sourceData.Height;
			byte[] sourceBuffer = new byte[bytes];
			System.Runtime.InteropServices.Marshal.Copy(sourceData.Scan0, sourceBuffer, 0, bytes);
			source.UnlockBits(sourceData);

			//
			// create target bitmap
			//
			var result = new Bitmap(source.Width, source.Height, PixelFormat.Format1bppIndexed);

			//
			// lock bytes and get byte[]
			//
			var resultData = result.LockBits(
				new Rectangle(0, 0, result.Width, result.Height),
				ImageLockMode.WriteOnly,
				PixelFormat.Format1bppIndexed);

			bytes = resultData.Stride * resultData.Height;
			byte[] resultBuffer = new byte[bytes];

			//
			// Transform to bi-tonal
			//
			int sourceIndex = 0;
			int resultIndex = 0;
			int total = 0;
			byte resultByte = 0;
			// Pixels are packed most significant bit first, so the leftmost pixel of each 8 goes
			// into bit 128.
			int mask = 128;
			int height = source.Height;
			int width = source.Width;
			// A set bit is palette index 1, which is white in a new 1bpp bitmap's default palette.
			// Pixels at or below the threshold stay 0, which is black.
			const int BLACK_THRESHOLD = 500;
			for (int row = 0; row < height; row++)
			{
				sourceIndex = row * sourceData.Stride;
				resultIndex = row * resultData.Stride;
				resultByte = 0;
				mask = 128;
				for (int col = 0; col < width; col++)
				{
					// Sums bytes 0 to 2 (blue, green, red) of each 4-byte pixel, giving a range of 0 to 765. For
					// example, 200+200+150 = 550, which is above 500, so the pixel becomes white.
					total = sourceBuffer[sourceIndex] +
						sourceBuffer[sourceIndex + 1] +
						sourceBuffer[sourceIndex + 2];
					if (total > BLACK_THRESHOLD)
					{
						resultByte += (byte) mask;
					}

					if (mask == 1)
					{
						resultBuffer[resultIndex] = resultByte;
						resultIndex++;
						resultByte = 0;
						mask = 128;
					}
					else
					{
						mask >>= 1;
					}

					sourceIndex += 4;
				}
				// When the width is not a multiple of 8, the partial byte is still written with
				// its low bits left at 0. For example, a width of 10 puts 2 pixels into the second
				// byte.
				if (mask != 128)
				{
					resultBuffer[resultIndex] = resultByte;
				}
			}

			System.Runtime.InteropServices.Marshal.Copy(resultBuffer, 0, resultData.Scan0, bytes);
			result.UnlockBits(resultData);

			//
			// Release the source bitmap, if allocated
			//
			if (source != original)
			{
				// Only the temporary 32-bit copy is disposed.
				source.Dispose();
			}
			return result;
		}

		#region PRIVATE
		/// <summary>
		/// Finds the encoder whose FormatDescription is exactly "TIFF". Returns null if no such
		/// encoder exists.
		/// </summary>
		private static ImageCodecInfo getTiffCodec()
		{
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();

			for (int i = 0; i < encoders.Length; i++)
			{
				if (encoders[i].FormatDescription.Equals("TIFF"))
				{
					return encoders[i];
				}
			}

			return null;
		}
        #endregion PRIVTE
		#region CONSTRUCTORS
		public TifImage(Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}
		#endregion CONSTRUCTORS
		#region FIELDS
		private Bitmap bitmap;
		private int currentPage = 0;
		#endregion FIELDS
	}
}
