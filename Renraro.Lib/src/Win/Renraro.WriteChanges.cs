/*
 * Pushes each data binding's control value to its source and ends the current edit. Also walks
 * Parent links up to the nearest Form, giving null if there is none.
 */
using System.Windows.Forms;

namespace Renraro.Win
{
    public class WinUtil
    {
	    public static void WriteChanges(Control control)
	    {
            foreach (Binding b in control.DataBindings)
            {   
                b.WriteValue();
                b.BindingManagerBase.EndCurrentEdit();
            }
        }

	    public static Form GetParentForm(Control control)
	    {
		    if(control is Form)
			    return control as Form;
            else if (control != null)
                return GetParentForm(control.Parent);
            return null;
	    }
    }
}
