using System.Windows.Forms;

namespace Renraro.Win
{
	/// <summary>
	/// Binding source of the breadcrumb bar; DataSourceChanged tells it to rebuild its crumbs.
	/// </summary>
	public class PBindingSource : BindingSource
	{
	}
}
