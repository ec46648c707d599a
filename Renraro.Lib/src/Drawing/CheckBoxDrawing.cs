/*
 * Picks a visual-styles check box state from a nullable flag and paints the box centred
 * horizontally in the cell, a fixed distance below its top edge; null shows the mixed state only
 * when tri-state display is asked for.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Renraro.Drawing
{
	/// <summary>
	/// Summary description for CheckBoxDrawing.
	/// </summary>
	public class CheckBoxDrawing
	{
		public static int CheckBoxSizeInPixels = 16; 
		public static int SpaceFromTopBorder = 2;

		public static void DrawCheckBox( Rectangle bounds, Graphics graphics, bool? booleanValue, bool triStateBoolean )
		{
			CheckBoxState state;

			if (!booleanValue.HasValue)
			{
				if (triStateBoolean)
				{
					state = CheckBoxState.MixedNormal;
				}
				else
				{
					state = CheckBoxState.UncheckedNormal;
				}
			}
			else if (booleanValue.Value)
			{
				state = CheckBoxState.CheckedNormal;
			}
			else
			{
				state = CheckBoxState.UncheckedNormal;
			}
                        
			// Example: bounds Left 10, Width 40 place the box at x = 10 + (40 − 16) / 2 = 22 and y
			// = Top + 2.
			CheckBoxRenderer.DrawCheckBox( graphics, new Point( bounds.Left + ( bounds.Width - CheckBoxSizeInPixels ) / 2, bounds.Top + SpaceFromTopBorder ), state );
		}
	}
}
