/*
 * Turns RibbonColor values into text, either as a localized display name through LOC or as a fixed
 * English name. Both methods fall back to an "unknown" result for None or any value outside the
 * six named colors.
 */
using Renraro.Localization;

namespace Renraro.Admin
{
	public static class ColorHelper
	{
		public static string GetRibbonColorDisplayName(RibbonColor color)
		{
			switch (color)
			{
				case RibbonColor.Blue:
					return LOC.TEXT(LOC.ID.EnumsAndConsts_RibbonColor_Blue);
				case RibbonColor.Teal:
					return LOC.TEXT(LOC.ID.EnumsAndConsts_RibbonColor_Teal);
				case RibbonColor.Orange:
					return LOC.TEXT(LOC.ID.EnumsAndConsts_RibbonColor_Orange);
				case RibbonColor.Green:
					return LOC.TEXT(LOC.ID.EnumsAndConsts_RibbonColor_Green);
				case RibbonColor.Purple:
					return LOC.TEXT(LOC.ID.EnumsAndConsts_RibbonColor_Purple);
				case RibbonColor.Red:
					return LOC.TEXT(LOC.ID.EnumsAndConsts_RibbonColor_Red);
				default:
					return LOC.TEXT(LOC.ID.EnumsAndConsts_RibbonColor_Unknown);
			}
		}

		/// <summary>
		/// Returns fixed English names equal to the enum member names, whatever the current
		/// language. None gives "Unknown color".
		/// </summary>
		public static string GetRibbonColorAsString(RibbonColor color)
		{
			switch (color)
			{
				case RibbonColor.Blue:
					return "Blue";
				case RibbonColor.Teal:
					return "Teal";
				case RibbonColor.Orange:
					return "Orange";
				case RibbonColor.Green:
					return "Green";
				case RibbonColor.Purple:
					return "Purple";
				case RibbonColor.Red:
					return "Red";
				default:
					return "Unknown color";
			}
		}
	}
}
