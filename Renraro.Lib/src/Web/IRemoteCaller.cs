/*
 * Abstracts a remote call: one method takes RemoteCallData and returns an untyped result.
 */
using System.Security.Cryptography;
using Renraro.Security;
using Renraro.Formatters;

namespace Renraro.Web
{
	public interface IRemoteCaller
	{
		object Call(RemoteCallData callData);
	}
}
