/*
 * Declares option enumerations for image handling: which color profile to apply, how an image is
 * fitted to a target size, and which TIFF compression to use.
 */
namespace Renraro.Drawing
{
	/// <summary>
	/// Color profiles for Color Management
	/// </summary>
	public enum ColorProfile
	{
		/// <summary>
		/// The original image profile ICC stored with the image. 
		/// </summary>
		Original,
		/// <summary>
		/// The standard ICC CMYK profile.
		/// </summary>
		CMYK,
		/// <summary>
		/// The standard ICC profile for internet images. (sRGB is actually a spec developed by Microsoft and HP.)
		/// </summary>
		sRGB,
		/// <summary>
		/// The best-known profile for editing and combining with CMYK images.
		/// </summary>
		AdobeRGB1998,
		/// <summary>
		/// The preferred profile for photographers due its large color space.
		/// http://community.adobe.com/help/en_US/photoshop/8.0/help.html?content=WSfd1234e1c4b69f30ea53e41001031ab64-65a3.html
		/// </summary>
		ProPhoto,
	}

	/// <summary>
	/// Members take the values 0 to 4 in declaration order, so Fit is the value of an ImageFit
	/// field that was never set.
	/// </summary>
	public enum ImageFit
	{
		Fit,
		Exact,
		Crop,
		Smart,
		AspectRatio,
	}

	/// <summary>
	/// Enumerator for Tiff compression indication
	/// </summary>
	public enum TiffCompression
	{
		/// <summary>
		/// No compression
		/// </summary>
		None,
		/// <summary>
		/// LZW compression
		/// </summary>
		LZW, 
		/// <summary>
		/// ZIP compression
		/// </summary>
		ZIP,
	}
}
