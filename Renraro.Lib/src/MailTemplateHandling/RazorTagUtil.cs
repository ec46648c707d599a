/*
 * Emits a Liquid snippet that shows the tag as a resized inline PNG, only when the tag has a
 * value.
 */
namespace Renraro.MailTemplateHandling;

public static class RazorTagUtil
{
	public static string GetImageTagForEmbeddedImage(string tagName, int width, int height)
	{
		string result = $"{{% if {tagName} %}} <img src=\"data:image/png;base64,{{{{ resizeImage({tagName},{width},{height}) }}}}\" />{{% endif %}}";
		return result;
	}
}
