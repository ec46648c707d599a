/*
 * Windows Forms panel that turns on automatic scroll bars as soon as it is created.
 */
using System.Windows.Forms;

namespace Renraro.Win {
  public class AutoScrollPanel : Panel {
    public AutoScrollPanel() {
      AutoScroll = true;
    }
  }
}
