/*
 * Overlays two pages into a new single page, and throws System.Exception unless both share
 * PaperKind and PageUnit. A fresh printing system with zero margins receives the bottom page's
 * bricks and then the top page's. Each set is shifted by its own page's left and top margins so
 * items keep their original position, and the first resulting page is returned.
 */
using System.Drawing;
using DevExpress.XtraPrinting;
using Renraro.Extensions.DevExpress.XtraPrinting;

namespace Renraro.Extensions.DevExpress.XtraPrinting
{
	public static class PageExtensions
	{
		public static Page Combine(this Page bottom, Page top)
		{
			if (!pagesAreCompatible(bottom,top))
			{

				throw new System.Exception("Combine requires both documents have the same PaperKind and same PageUnit");
			}
			var ps		= new PrintingSystem();
			var gr		= ps.Graph;
			ps.PageSettings.MarginsF.Top	= 0;
			ps.PageSettings.MarginsF.Left	= 0;
			ps.PageSettings.MarginsF.Bottom	= 0;
			ps.PageSettings.MarginsF.Right	= 0;
			ps.PageSettings.PaperKind		= bottom.Document.PrintingSystem.PageSettings.PaperKind;
			ps.Graph.PageUnit				= bottom.Document.PrintingSystem.Graph.PageUnit;
			// Drawing is bracketed by Begin and End. Bottom is drawn first, so top's bricks are
			// drawn over it.
			ps.Begin();
			gr.DrawBricks(bottom.InnerBricks,	new PointF (bottom.MarginsF.Left,bottom.MarginsF.Top));
			gr.DrawBricks(top.InnerBricks,		new PointF (top.MarginsF.Left,top.MarginsF.Top));
			ps.End();
			return ps.Pages[0];
		}

		private static bool pagesAreCompatible(Page page1, Page page2)
		{
			var ps1 = page1.Document.PrintingSystem;
			var ps2 = page2.Document.PrintingSystem;

			return ((ps1.PageSettings.PaperKind == ps2.PageSettings.PaperKind)
				&& (ps1.Graph.PageUnit == ps2.Graph.PageUnit));
		}
	}
}
