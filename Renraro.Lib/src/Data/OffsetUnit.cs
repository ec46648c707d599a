/*
 * Lists units an offset can be measured in, with Default first.
 */
namespace Renraro.Data
{
    public enum OffsetUnit
    {
        Default,
        Seconds,
        Minutes,
        Hours,
        Days,
        Years,
    }
}
