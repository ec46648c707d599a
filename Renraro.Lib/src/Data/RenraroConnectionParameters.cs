namespace Renraro.Data
{
	/// <summary>
	/// Values read from a Renraro connection string; ConnectionString collects the keys that are not
	/// login keys.
	/// </summary>
	public class RenraroConnectionParameters
	{
		public string DataSource { get; set; }
		public string InitialCatalog { get; set; }
		public string UserID { get; set; }
		public string Password { get; set; }
		public string Company { get; set; }
		public string Language { get; set; }
		public bool PasswordIsEncrypted { get; set; }
		public string ConnectionString { get; set; } = "";
	}
}
