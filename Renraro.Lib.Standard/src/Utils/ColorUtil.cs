/*
 * Converts between System.Drawing colors and #RRGGBB hex text, dropping alpha on output, and
 * checks strings for that pattern.
 */
using System.Drawing;
using System.Text.RegularExpressions;

namespace Renraro.Utils
{
	public static class ColorUtil
	{
		public static string ConvertToHex( Color c )
		{
			return $"#{c.R:X2}{c.G:X2}{c.B:X2}";
		}

		public static Color HexToColor( string hexColor )
		{
			return ColorTranslator.FromHtml( hexColor );
		}

		public static bool IsHexColor( string hexColorCandidate )
		{
			// The pattern is unanchored, so a match anywhere counts: "x#A1B2C3" passes, while
			// "#A1B2C3D" fails at the word boundary.
			return Regex.IsMatch( hexColorCandidate, @"[#][0-9A-Fa-f]{6}\b" );
		}
	}
}
