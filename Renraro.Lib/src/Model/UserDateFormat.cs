namespace Renraro.Model
{
	/// <summary>
	/// Date layout a user chose, stored as its number in the user's client settings.
	/// </summary>
	public enum UserDateFormat
	{
		ddMMyyyy,
		MMddyyyy,
		yyyyMMdd
	}
}
