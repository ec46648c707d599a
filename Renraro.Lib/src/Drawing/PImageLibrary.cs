/*
 * Image libraries with fixed values; IPImageIO exposes one as LibraryId.
 */
namespace Renraro.Drawing;

public enum PImageLibrary
{
	NET = 0,
	ImageGlue = 1,
	ImageMagick = 2,
	Svg = 3,
}
