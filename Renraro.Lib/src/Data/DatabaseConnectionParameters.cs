namespace Renraro.Data
{
	/// <summary>
	/// Values parsed from a database connection string by ConString; unset values keep ConString's
	/// defaults.
	/// </summary>
	public class DatabaseConnectionParameters
	{
		public string Provider { get; set; } = "";
		public string Server { get; set; } = "";
		public string Database { get; set; } = "";
		public string UserName { get; set; } = "";
		public string Password { get; set; } = "";
		public string Encrypt { get; set; }
		public string TrustServerCertificate { get; set; }
		public bool IntegratedWindowsSecurity { get; set; }
		public bool PersistSecurityInfo { get; set; }
		public int PacketSize { get; set; } = 8192;
		public int ConnectTimeout { get; set; } = 15;
	}
}
