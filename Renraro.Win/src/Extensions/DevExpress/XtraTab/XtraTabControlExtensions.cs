/*
 * Moves a tab control's selection to the next tab, wrapping from the last tab to the first. With
 * no selection or fewer than two tabs, it does nothing.
 */
using System.Windows.Forms;
using DevExpress.XtraTab;

namespace Renraro.Extensions.DevExpress.XtraTab
{
	public static class XtraTabControlExtensions
	{
		public static void SelectNextPage(this XtraTabControl tabControl)
		{
			int direction = 1;

			int index = tabControl.SelectedTabPageIndex;
			int tabCount = tabControl.TabPages.Count;

			if(index == -1 || tabCount< 2)
			{
				return; // nothing is selected!!
			}
			while (true)
			{
				index += direction;
				// Past the end, index resets to -1 so the next pass gives 0. With 3 tabs and tab 2
				// selected, the index goes 3, then -1, then 0.
				if (index >= tabCount)
				{
					index = -1;
					direction = 1;
				}
				else if (index < 0)
				{
					index = tabCount;
					direction = -1;
				}
				else
					break;
			}

			tabControl.SelectedTabPageIndex = index;
		}
	}
}
