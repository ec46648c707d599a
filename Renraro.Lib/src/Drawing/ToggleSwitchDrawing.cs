/*
 * Draws a boolean cell value as one of three slider icons. The icon is centred horizontally in the
 * bounds and placed a fixed distance below the top. The size and spacing are public static fields,
 * so a change to them affects every caller.
 */
using System.Drawing;
using Renraro.Media;

namespace Renraro.Drawing
{
	public class ToggleSwitchDrawing
	{
		public static int ToggleSwitchHightInPixels = 14;

		public static int ToggleSwitchWidthInPixels = 46;

		public static int SpaceFromTopBorder = 2;

		public static void DrawToggleSwitch(
			Rectangle bounds,
			Graphics graphics,
			bool? booleanValue,
			bool triStateBoolean)
		{
			// Centring uses the width field rather than the image's width. For example, bounds
			// starting at 0 that are 100 pixels wide give x = 27.
			int symbolXLocationOnGrid = bounds.Left + ((bounds.Width - ToggleSwitchWidthInPixels) / 2);
			int symbolYLocationOnGrid = bounds.Top + SpaceFromTopBorder;

			Image imageToDraw;

			if (booleanValue == null)
			{
				// A null value shows the null icon only in tri-state mode; otherwise it is drawn
				// the same as false.
				if (triStateBoolean)
				{
					imageToDraw = TypeIconCollection.GetTypeIcon(TypeIconCollection.TypeIconEnum.BooleanSliderNull);
				}
				else
				{
					imageToDraw = TypeIconCollection.GetTypeIcon(TypeIconCollection.TypeIconEnum.BooleanSliderFalse);
				}
			}
			else
			{
				if (booleanValue == true)
				{
					imageToDraw = TypeIconCollection.GetTypeIcon(TypeIconCollection.TypeIconEnum.BooleanSliderTrue);
				}
				else
				{
					imageToDraw = TypeIconCollection.GetTypeIcon(TypeIconCollection.TypeIconEnum.BooleanSliderFalse);
				}
			}

			graphics.DrawImage(imageToDraw, symbolXLocationOnGrid, symbolYLocationOnGrid);
		}
	}
}
