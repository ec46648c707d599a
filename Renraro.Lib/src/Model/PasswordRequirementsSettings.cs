namespace Renraro.Model
{
	/// <summary>
	/// Password complexity rules.
	/// </summary>
	public class PasswordRequirementsBaseSettings
	{
		public int MinimumLength { get; set; }
		public bool RequireUppercase { get; set; }
		public bool RequireLowercase { get; set; }
		public bool RequireNumbers { get; set; }
		public bool RequireSpecialCharacters { get; set; }
	}

	/// <summary>
	/// Password complexity rules plus expiry.
	/// </summary>
	public class PasswordRequirementsSettings : PasswordRequirementsBaseSettings
	{
		public bool ExpiryEnabled { get; set; }
		public int ExpiryAfterDays { get; set; }
	}
}
