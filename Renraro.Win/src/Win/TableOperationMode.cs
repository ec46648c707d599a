/*
 * Names three table modes, numbered from 1 rather than 0.
 */
namespace Renraro.Win
{
    public enum TableOperationMode
    {
        Normal = 1,
        Explorer = 2,
        LookUp = 3
    }

}
