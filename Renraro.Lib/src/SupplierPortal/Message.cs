/*
 * Declares a one-member enumeration whose only value, IsMessage, is zero.
 */
namespace Renraro.SupplierPortal
{
	public enum Message
	{
		IsMessage
	}
}
