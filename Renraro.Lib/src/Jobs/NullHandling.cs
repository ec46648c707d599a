/*
 * Whether null is allowed; ThrowError aliases DoNotAllowNull, the default zero.
 */
namespace Renraro.Jobs
{
    public enum NullHandling
    {
        DoNotAllowNull,
        AllowNull,
        ThrowError = DoNotAllowNull

    }
}
