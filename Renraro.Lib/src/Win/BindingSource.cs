using System.Windows.Forms;

namespace Renraro.Win
{
	/// <summary>
	/// A binding source that carries the BindingContext its bound controls share, and binds or
	/// unbinds whole control trees.
	/// </summary>
	public class BindingSource : System.Windows.Forms.BindingSource
	{
		public BindingContext BindingContext { get; set; } = new BindingContext();

		/// <summary>
		/// Removes the data bindings of the control and of every control inside it.
		/// </summary>
		public static void ClearAllDataBindings(Control control)
		{
			control.DataBindings.Clear();
			foreach (Control child in control.Controls)
				ClearAllDataBindings(child);
		}

		/// <summary>
		/// Gives the parent's binding source to each bound (IBound) child; with deep, also to the
		/// bound controls inside the parent's other child controls.
		/// </summary>
		public static void AttachChildControls(Control parent, bool deep)
		{
			attach(parent, ((IBound)parent).BindingSource, deep);
		}

		static void attach(Control parent, BindingSource source, bool deep)
		{
			foreach (Control child in parent.Controls)
				if (child is IBound bound)
					bound.BindingSource = source;
				else if (deep)
					attach(child, source, deep);
		}
	}
}
