/*
 * Declares how to ask whether a key has children and load them on demand.
 */
namespace Renraro.Data
{
    public interface IChildLazyLoadable<in T>
    {
        bool HasChildren(T key);

        bool AreChildrenLoaded(T key);

        void LoadChildren(T key);
    }
}
