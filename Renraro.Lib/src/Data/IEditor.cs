/*
 * Declares an editor that saves, with Saving returning an EditorResult.
 */
namespace Renraro.Data
{
    public interface IEditor
    {
        void Save();
        EditorResult Saving();
    }
}
