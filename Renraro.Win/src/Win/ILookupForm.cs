/*
 * Counterpart of the lookup editor: it opens, opens as a dialog, or closes.
 */
namespace Renraro.Win
{
    public interface ILookupForm
    {
        ILookupEditor LookupEditor { get; set; }
        void OpenLookup();

        void OpenLookupDialog();

        void CloseLookup();

    }
}
