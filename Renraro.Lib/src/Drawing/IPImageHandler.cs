/*
 * Declares a handler for one image that reports its size and DPI, writes it to a file, bytes, a
 * stream or a System.Drawing image, and resizes, converts or watermarks it. Handlers are
 * disposable, and Clone returns another handler that also needs disposing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Drawing;

public interface IPImageHandler : IDisposable
{
	int Width { get; }
	int Height { get; }
	float WidthDpi { get; }
	float HeightDpi { get; }
	PImageHandlerType ImageHandlerType { get; }

	Task ToFileAsync(
		string filePath,
		PImageIOOptions? saveOptions = null,
		CancellationToken cancellationToken = default);

	byte[] ToBytes(PImageFormat format, PImageIOOptions? saveOptions = null,
		CancellationToken cancellationToken = default);

	Task<byte[]> ToBytesAsync(
		PImageFormat format,
		PImageIOOptions? saveOptions = null,
		CancellationToken cancellationToken = default);

	Task ToStreamAsync(
		Stream stream,
		PImageFormat format,
		PImageIOOptions? saveOptions = null,
		CancellationToken cancellationToken = default);

	System.Drawing.Image ToImage(System.Drawing.Imaging.ImageFormat? imgFormat = null,
		PImageIOOptions? saveOptions = null);

	/// <summary>
	/// Each overload returns a success flag and passes back error text. AddWatermark takes no
	/// image, so these overloads are the only way to supply the watermark.
	/// </summary>
	bool LoadWatermark(System.Drawing.Image image, out string error);
	bool LoadWatermark(string filePath, out string error);
	bool LoadWatermark(Stream stream, PImageFormat format, out string error);
	bool LoadWatermark(byte[] bytes, PImageFormat format, out string error);
	bool AddWatermark(int watermarkRange = 1);

	/// <summary>
	/// The optional point of interest is given as nullable coordinates next to the usePoi switch.
	/// </summary>
	void Resize(
		Size fitSize,
		ImageFit imgFit,
		System.Drawing.Color canvasColor,
		bool usePoi = false,
		int? poiX = null,
		int? poiY = null);

	void Resize(
		Size newSize,
		PImageSizing sizing = PImageSizing.KeepAspectRatio,
		bool keepOriginalIfSmaller = true);

	/// <summary>
	/// Combines fitting, background and canvas colours, DPI and an optional watermark in one call.
	/// </summary>
	void ConvertImage(Size fitSize,
		ImageFit fit,
		System.Drawing.Color backgroundColor,
		System.Drawing.Color canvasColor,
		float dpi = 0.0f,
		bool usePoi = false,
		int? poiX = null,
		int? poiY = null,
		bool addWatermark = false,
		int watermarkRange = 1);

	void SetDpi(float newDpi);

	IPImageHandler Clone();
}
