namespace Renraro.Model.Admin
{
	/// <summary>
	/// Stored and read as its number; the names of the values are not in the repository.
	/// </summary>
	public enum ApplicationServerFunctionality
	{
	}

	public enum SpecsSqlFetchKind
	{
		JoinToGetSpecs
	}

	/// <summary>
	/// The parts of the older ADIntegration settings, by element name.
	/// </summary>
	public enum ADIntegrationType
	{
		AzureAD,
		MultiFactorAuthentication
	}
}
