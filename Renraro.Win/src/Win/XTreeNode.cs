/*
 * Declares the cancelable event handler signature for tree node events.
 */
using System.Windows.Forms;
using Renraro;
using Renraro.Collections;
using Renraro.Data;

namespace Renraro.Win
{
    public delegate void XTreeNodeCancelEventHandler(object sender, XTreeNodeCancelEventArgs e);
}
