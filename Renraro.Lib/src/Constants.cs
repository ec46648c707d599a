/*
 * A shared UTF-8 encoding created with a false flag, so writers that use it emit no byte-order
 * mark.
 */
using System.Text;

namespace Renraro
{
	public static class Constants
	{
		public static readonly Encoding UTF8WithoutByteOrderMarker = new UTF8Encoding(false);
	}
}
