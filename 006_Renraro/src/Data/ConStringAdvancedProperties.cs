namespace Renraro.Data
{
	/// <summary>
	/// The advanced part of a ConString, handed out by ConString.GetAdvancedProperties.
	/// </summary>
	public class ConStringAdvancedProperties
	{
		private readonly ConString _conString;

		public ConStringAdvancedProperties(ConString conString)
		{
			_conString = conString;
		}
	}
}
