/*
 * Declares one image backend, named by LibraryId. Callers check IsSupportedImageFormat separately
 * for loading and saving, load synchronously with output options returned through out, and save
 * asynchronously.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Drawing;

public interface IPImageIO
{
	PImageLibrary LibraryId { get; }

	bool IsSupportedImageFormat(PImageFormat format, bool isLoading);

	System.Drawing.Image? LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions? inputOptions = null);

	Task SaveImageToStreamAsync(System.Drawing.Image image,
		Stream stream, PImageFormat format,
		PImageIOOptions? options = null,
		CancellationToken cancellationToken = default);
}
