using System.Windows.Forms;

namespace Renraro.Win
{
	/// <summary>
	/// Background pane the breadcrumb bar paints its crumbs on and takes clicks from.
	/// </summary>
	public class PaneCaption : Panel
	{
	}
}
