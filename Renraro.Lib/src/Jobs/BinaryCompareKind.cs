/*
 * Whether to compare binaries; the two later names alias DoCompareBinaries, value zero.
 */
namespace Renraro.Jobs
{
    public enum BinaryCompareKind
    {
        DoCompareBinaries,
        DoNotCompareBinaries,
        CompareBinaries = DoCompareBinaries,
        AlsoCompareBinaryContents = DoCompareBinaries,
    }
}
