/*
 * Ribbon colors. None (0) is the default and has no display name of its own.
 */
namespace Renraro.Admin
{
	public enum RibbonColor
	{
		None = 0,
		Blue = 1,
		Teal = 2,
		Orange = 3,
		Green = 4,
		Purple = 5,
		Red = 6
	}
}
