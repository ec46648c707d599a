/*
 * Decodes a Base64 image given to a template function and scales it to the requested width and
 * height. It keeps the aspect ratio, allows enlarging, and returns the result as Base64 PNG text.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Fluid;
using Fluid.Values;
using Renraro.Lib.Utils;
using Renraro.Utils;

namespace Renraro.MailTemplateHandling;

internal class RenderTemplateFunctions : IRenderTemplateFunctions
{
	public StringValue ResizeImage(FunctionArguments arguments, TemplateContext context)
	{
		byte[] buffer = Convert.FromBase64String(arguments.At(0).ToStringValue());
		// The casts truncate, so a width of 120.7 becomes 120.
		int width = (int)arguments.At(1).ToNumberValue();
		int height = (int)arguments.At(2).ToNumberValue();
		Bitmap resized;
		// The resize runs inside the using block because an image loaded with Image.FromStream
		// needs its stream to stay open.
		using (MemoryStream stream = new MemoryStream(buffer))
		{
			Image image = Image.FromStream(stream);
			resized = ImageUtil.ResizeImage(image, new Size(width, height), ResizeOptions.KeepAspectRatio | ResizeOptions.AllowUpsizing);
		}
		return StringValue.Create(Base64Util.ByteArrayToBase64(ImageUtil.ImageToByteArray(resized, ImageFormat.Png)));
	}
}
