/*
 * Loads and saves System.Drawing images in a given PImageFormat through one PImageLibrary.
 * IsSupportedImageFormat answers separately for loading and saving, and loading also returns
 * output options.
 */
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Drawing
{
	public interface IPImageIO
	{
		PImageLibrary LibraryId { get; }

		bool IsSupportedImageFormat(PImageFormat format, bool isLoading);

		Image LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions inputOptions = null);

		Task SaveImageToStreamAsync(Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default);
	}
}
