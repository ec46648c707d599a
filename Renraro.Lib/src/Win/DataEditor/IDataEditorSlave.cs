/*
 * Links a dependent editor to the IDataEditor that acts as its master.
 */
namespace Renraro.Win.DataEditor
{
    public interface IDataEditorSlave
    {
        IDataEditor DataEditorMaster { get; set; }
    }
}
