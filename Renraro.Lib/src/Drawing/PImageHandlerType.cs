/*
 * Here ImageMagick is 1, but in PImageLibrary it is 2, so don't cast between them.
 */
namespace Renraro.Drawing;

public enum PImageHandlerType
{
	NET = 0,
	ImageMagick = 1
}
