/*
 * Wizard host contract: the Next, Previous and Abort buttons each expose enabled, visible and
 * caption settings plus a click method; it also holds the current wizard control, banner text, a
 * layout, and a read-only State dictionary reference.
 */
using System.Collections;

namespace Renraro.Win.Wizard
{
    public interface IWizard
    {
        bool NextEnabled { get; set; }
        bool NextVisible { get; set; }
        string NextCaption { get; set; }
        void NextClick();

        bool PreviousEnabled { get; set; }
        bool PreviousVisible { get; set; }
        string PreviousCaption { get; set; }
        void PreviousClick();

        bool AbortEnabled { get; set; }
        bool AbortVisible { get; set; }
        string AbortCaption { get; set; }
        void AbortClick();


        WizardControlBase WizardControl { get; set; }

        void ClearWizardHistory();
        string BannerText { get; set; }

        IDictionary State { get; }

        IWizardLayout WizardLayout { get; set; }
    }
}
