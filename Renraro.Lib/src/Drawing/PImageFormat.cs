/*
 * Image formats; JPG and JPEG, and TIFF and TIF, are distinct values.
 */
namespace Renraro.Drawing;

public enum PImageFormat
{
	BMP, GIF,
	JPG, JPEG,
	PNG,
	TIFF, TIF,
	EPS,
	PSD,
	PDF,
	SVG,
	WEBP,
	AVIF,
	Unsupported,
}
