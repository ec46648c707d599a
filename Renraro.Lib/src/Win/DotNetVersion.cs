namespace Renraro.Win
{
    /// <summary>
    /// .NET Framework versions; v4_8 is the only member, with value 0.
    /// </summary>
    public enum DotNetVersion
    {
        v4_8
    }
}
