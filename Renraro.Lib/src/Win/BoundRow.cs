namespace Renraro.Win
{
	/// <summary>
	/// The row an IDataEditor is bound to.
	/// </summary>
	public class BoundRow
	{
	}
}
