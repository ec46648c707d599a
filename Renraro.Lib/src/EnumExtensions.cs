using System;

namespace Renraro
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The member's [Description] text, else its name.
		/// </summary>
		public static string GetDescription(this Enum value) => AnyClass.GetDescription(value);
	}
}
