namespace Renraro.Model.ImporterSupplierItems
{
	/// <summary>
	/// How a supplier item command treats items that are locked.
	/// </summary>
	public enum LockedItemHandling
	{
		LetCommandProcess
	}
}
