namespace Renraro.Data
{
	/// <summary>
	/// What IEditor.Saving returns.
	/// </summary>
	public class EditorResult
	{
	}
}
