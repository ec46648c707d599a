/*
 * Draws a filled circle in a cell, centred horizontally, when the cell value is a colour written
 * as "#" followed by six hex digits. For any other value no circle is drawn. The four preset
 * methods build constants that pass 1 or 2 to the constructor, together with a choice about
 * drawing a border. DrawSymbol reads the shared padding and size limits, along with the preset's
 * top spacing and border flag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using Renraro.Lib;

namespace Renraro.Drawing
{
	public static class SymbolDrawing
	{
		public static SymbolDrawConstants SymbolDrawConstantsForInlineEditor()
		{
			return (new SymbolDrawConstants(1, DrawBorder.DoNotDraw));
		}

		public static SymbolDrawConstants SymbolDrawConstantsForExplicitEditor()
		{
			return (new SymbolDrawConstants(2, DrawBorder.DoNotDraw));
		}

		public static SymbolDrawConstants SymbolDrawConstantsForExplicitEditorWithBorder()
		{
			return (new SymbolDrawConstants(2, DrawBorder.DoDraw));
		}

		public static SymbolDrawConstants SymbolDrawConstantsForSelectableEditor()
		{
			return (new SymbolDrawConstants(1, DrawBorder.DoNotDraw));
		}

		/// <summary>Draw symbol for a Form and PTable, this will be a circle or nothing.</summary>
		/// <returns>true if there is a symbol to draw, false if not.</returns>
		public static bool DrawSymbol(
			Rectangle clipRectangle,
			Graphics graphics,
			string symbolValue,
			SymbolDrawConstants symbolDrawConstants,
			Color? borderColor = null)
		{
			// The circle's diameter is the smallest of the maximum symbol size and the padded
			// width and height. For example, if the padded area is 26 by 16 and the maximum is
			// larger, the circle is 16 across.
			int rectWidth = clipRectangle.Width - SymbolDrawConstants.HorisontalPaddingInPixels * 2;
			int rectHeight = clipRectangle.Height - SymbolDrawConstants.VerticalPaddingInPixels * 2;

			int circleSizeRadie = Math.Min(SymbolDrawConstants.MaxSymbolSizeInPixels,
				Math.Min(rectWidth, rectHeight));
			rectWidth = circleSizeRadie;
			rectHeight = circleSizeRadie;

			Color symbolColor = Color.White;
			bool hasImageToDraw = false;
			// A null value is treated as an empty string. Three-digit short forms, named colours
			// and text around the code all fail the match, so nothing is filled.
			if (Regex.IsMatch(symbolValue ?? "", "^#[0-9a-fA-F]{6}$"))
			{
				symbolColor = ColorTranslator.FromHtml(symbolValue);
				hasImageToDraw = true;
			}

			// The circle is centred horizontally but placed a fixed distance below the top edge
			// rather than centred vertically.
			int symbolXLocationOnGrid = clipRectangle.Left + ((clipRectangle.Width - rectWidth) / 2);
			int symbolYLocationOnGrid = clipRectangle.Y + symbolDrawConstants.SpaceFromTopBorder;

			Rectangle outerEditorMonikerRectangle = clipRectangle;
			// The outline is shrunk by one pixel because DrawRectangle draws one pixel past the
			// given width and height; this keeps its right and bottom edges inside the cell.
			outerEditorMonikerRectangle.Width--;
			outerEditorMonikerRectangle.Height--;

			var editorMonikerEllipseRectangle = new Rectangle(
					symbolXLocationOnGrid,
					symbolYLocationOnGrid,
					rectWidth,
					rectHeight);

			// The border is drawn even when there is no circle, while the method still returns
			// false in that case.
			if (symbolDrawConstants.DrawBorder == DrawBorder.DoDraw)
			{
				if (!borderColor.HasValue)
				{
					borderColor = System.Drawing.Color.FromArgb(171, 171, 171);
				}

				using (var pen = new Pen(borderColor.Value))
				{
					graphics.DrawRectangle(pen, outerEditorMonikerRectangle);
				}
			}

			if (hasImageToDraw)
			{
				using (Brush b = new SolidBrush(symbolColor))
				{
					// Antialiasing is turned on only for the fill, then set to Default rather than
					// to whatever mode the caller had before.
					graphics.SmoothingMode = SmoothingMode.AntiAlias;
					graphics.FillEllipse(b, editorMonikerEllipseRectangle);
					graphics.SmoothingMode = SmoothingMode.Default;
				}
			}

			return hasImageToDraw;
		}
	}
}
