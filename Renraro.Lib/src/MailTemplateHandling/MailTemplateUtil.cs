/*
 * Renders mail templates with the Fluid Liquid engine against a model object, and registers a
 * resizeImage function when a function provider is given.
 */
using Fluid;
using Fluid.Values;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using System;
using System.Web;

namespace Renraro.MailTemplateHandling
{
    public static class MailTemplateUtil
    {
        /// <summary>
        /// Shared provider used by the public overloads; the internal overload accepts another
        /// provider or null.
        /// </summary>
        private static IRenderTemplateFunctions _templateFunctions = new RenderTemplateFunctions();

        public static void RenderTemplate(MailTemplate mailTemplate, object model, out string subject, out string body)
        {
            Lib.Exceptions.ArgumentValidation.ThrowIfNull(mailTemplate, "mailTemplate");
            subject = RenderTemplate(mailTemplate.Subject, model);
            // Only the subject is HTML-decoded, so entities in the rendered subject become plain
            // characters; the body keeps its rendered form.
            subject = HttpUtility.HtmlDecode(subject);
            body = RenderTemplate(mailTemplate.Body, model);
        }

        public static string RenderTemplate(string template, object model)
        {
            return RenderTemplate(template, model, _templateFunctions);
        }

        internal static string RenderTemplate(string template, object model, IRenderTemplateFunctions renderTemplateFunctions)
        {
            // Null, empty or whitespace-only templates come back unchanged without parsing, so a
            // null template gives null.
            if (string.IsNullOrWhiteSpace(template))
            {
                return template;
            }

            // This replaces the strategy on Fluid's process-wide default options on every call, so
            // it affects all templates rendered with those options.
            TemplateOptions.Default.MemberAccessStrategy = new UnsafeMemberAccessStrategy(); // Allow access to non-public properties/methods/fields.
            FluidParser? parser = new FluidParser(new FluidParserOptions { AllowFunctions = true }); // Enable usage of function tags.
            // Parse failures surface as a plain Exception carrying the parser's error text.
            if (!parser.TryParse(template, out IFluidTemplate? fluidTemplate, out string? error))
            {
                throw new Exception(error);
            }
            TemplateContext context = new TemplateContext(model, true);

            if (renderTemplateFunctions != null)
            {
                // Register custom functions
                context.SetValue("resizeImage", new FunctionValue(renderTemplateFunctions.ResizeImage));
            }

            return fluidTemplate.Render(context);
        }
    }
}
