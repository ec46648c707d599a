namespace Renraro.Users
{
	/// <summary>
	/// Enumerator for Language setting permissions
	/// </summary>
	public enum LanguagePermission
	{
		/// <summary>
		/// The user only has a read permission for the specific language
		/// </summary>
		Reader = 1,
		/// <summary>
		/// The user has an edit permission for the specific language
		/// </summary>
		Editor = 3
	}
}
