/*
 * TIFF compression choices: none, LZW or ZIP.
 */
namespace Renraro.Drawing
{
	public enum TiffCompression
	{
		None,
		LZW,
		ZIP
	}
}
