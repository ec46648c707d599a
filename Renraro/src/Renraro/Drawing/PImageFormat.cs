/*
 * Image handler types, imaging libraries and image formats. JPG and JPEG, and TIFF and TIF, are
 * separate values, and Unsupported ends the list.
 */
namespace Renraro.Drawing
{
    public enum PImageHandlerType
    {
        NET = 0,
        ImageMagick = 1
    }

    public enum PImageLibrary
    {
        NET,
        ImageGlue,
        ImageMagick,
        Svg
    }

    public enum PImageFormat
    {
      	BMP,
    	GIF,
        JPG,
		JPEG,
    	PNG,
        TIFF,
		TIF,
		EPS,
		PSD,
		PDF,
        SVG,
		WEBP,
		AVIF,
		Unsupported
	} 
}
