namespace Renraro.Web
{
	/// <summary>
	/// What an IRemoteCaller sends.
	/// </summary>
	public class RemoteCallData
	{
	}
}
