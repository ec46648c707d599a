/*
 * Control bound through a BindingSource; UpdateControls takes a flag to bind.
 */
using System.Windows.Forms;

namespace Renraro.Win
{
    public interface IBound
    {
        BindingSource BindingSource { get; set; }
        void UpdateControls(bool bind);
    }
}
