using Renraro.Data;

namespace Lorviro
{
    /// <summary>
    /// A session on the product database; MissingFileNameBinaryIdLoader reads its connection settings.
    /// </summary>
    public interface ISesInfo
    {
        IRenraroConnectionStringSettings ConnectionStringSettings { get; }
    }
}
