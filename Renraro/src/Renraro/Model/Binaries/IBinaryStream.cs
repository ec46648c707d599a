namespace Renraro.Model.Binaries
{
    /// <summary>
    /// Binary data handed out by the storage and media drivers (IBinariesDriver, IBinaryHandlerDriver).
    /// </summary>
    public interface IBinaryStream
    {
    }
}
