using Renraro.Share;

namespace Renraro.Admin
{
	public static class ColorHelper
	{
		/// <summary>
		/// Localised text for display only; None and unknown values get the unknown-colour message.
		/// </summary>
		public static string GetRibbonColorDisplayName(RibbonColor color)
		{
			switch (color)
			{
				case RibbonColor.Blue:
					return MSG.ClientConfig_Blue();
				case RibbonColor.Teal:
					return MSG.ClientConfig_Teal();
				case RibbonColor.Orange:
					return MSG.ClientConfig_Orange();
				case RibbonColor.Green:
					return MSG.ClientConfig_Green();
				case RibbonColor.Purple:
					return MSG.ClientConfig_Purple();
				case RibbonColor.Red:
					return MSG.ClientConfig_Red();
				default:
					return MSG.ClientConfig_UnknownColor();
			}
		}

		/// <summary>
		/// These fixed names are what config files store and what updateForm compares with; they do
		/// not depend on language.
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
