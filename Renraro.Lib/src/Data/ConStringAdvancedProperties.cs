namespace Renraro.Data
{
	/// <summary>
	/// The advanced part of a ConString, handed out by ConString.GetAdvancedProperties.
	/// </summary>
	public class ConStringAdvancedProperties
	{
		public ConStringAdvancedProperties(ConString conString)
		{
		}
	}
}
