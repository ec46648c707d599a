/*
 * Serves user and group icons from a base image collection keyed by UserIconEnum. A shared
 * instance is created on the first GetTypeIcon call and reused after that.
 */
using System.Drawing;

namespace Renraro.Media;

public class UserIconCollection : BaseImageCollection
{
	public enum UserIconEnum
	{
		User,
		Group
	}

	private static UserIconCollection _instance;

	private static UserIconCollection instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UserIconCollection();
			}
			return _instance;
		}
	}

	public UserIconCollection()
		: base(typeof(UserIconEnum))
	{
	}

	public static Image GetTypeIcon(UserIconEnum userIconEnum)
	{
		Image imageByEnum = instance.GetImageByEnum(userIconEnum);
		return imageByEnum;
	}
}
