/*
 * Layout parts of a wizard: Abort, Previous and Next buttons, a container panel, and banner text.
 */
using System.Windows.Forms;

namespace Renraro.Win.Wizard
{
    public interface IWizardLayout
    {
        Button Abort { get; }
        Button Previous { get; }
        Button Next { get; }
        Panel WizardContainer { get; }
        string BannerText { get; set; }
    }
}
