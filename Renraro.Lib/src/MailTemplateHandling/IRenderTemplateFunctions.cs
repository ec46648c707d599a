/*
 * A Fluid template function, ResizeImage, that returns a Fluid string value.
 */
using Fluid;
using Fluid.Values;

namespace Renraro.MailTemplateHandling
{
    public interface IRenderTemplateFunctions
    {
        StringValue ResizeImage(FunctionArguments arguments, TemplateContext context);
    }
}
