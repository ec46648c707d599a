/*
 * Where a binary's data is held: local, cloud, or moving between them.
 */
namespace Lorviro
{
    public enum BinaryLocation
    {
        Local,
        LocalToCloud,
        Cloud,
        CloudToLocal
    }
}
