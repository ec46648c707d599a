/*
 * Exposes a settable MessageWire instance for a control or form.
 */
using System.Windows.Forms;

namespace Renraro.Win
{
    public interface IMessageWire
    {
        MessageWire MessageWire { get; set; }
    }
}
