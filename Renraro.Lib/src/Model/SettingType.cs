namespace Renraro.Model
{
	/// <summary>
	/// Kind of a row in the Settings table (stored as its number in Settings.Type). The names up to
	/// ADIntegration are also the element names of the older settings XML. The stored numbers of the
	/// released product are not in the repository; these are numbered here.
	/// </summary>
	public enum SettingType
	{
		RtfPath = 1,
		TableDesignerStyles = 2,
		ApplicationServerFunctionality = 3,
		SpecsSqlFetchKind = 4,
		ADIntegration = 5,
		ClientApiSecret = 6,
		Translation = 7,
		AzureAD = 8,
		MultiFactorAuthentication = 9
	}
}
