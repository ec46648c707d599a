namespace Renraro.API.AddIn
{
    /// <summary>
    /// The data set an IOutput writes out.
    /// </summary>
    public interface IPDataSet
    {
    }
}
