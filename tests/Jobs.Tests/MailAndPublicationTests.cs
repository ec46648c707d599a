/*
 * Renders default mail templates and single template tags against sample models, and round-trips
 * publication settings through XML. The tags come from the list the model offers to the template
 * editor, so the tests check that what the editor inserts actually renders.
 */
using System.Linq;
using System.Xml.Linq;
using Renraro.MailTemplateHandling;
using Renraro.MailTemplateHandling.Model;
using Renraro.Model;
using Renraro.Queries.Xml;
using Xunit;

namespace Renraro.Tests
{
    public class MailAndPublicationTests
    {
        [Fact]
        public void DefaultTemplate_RendersTestModel()
        {
            var template = MailTemplateDefaults.GetDefaultMailTemplate(MailTemplateKind.AccountActivate, "DE", FallbackKind.AllowFallback);
            var model = SendTestEmailModelUtil.GetMailTemplateModelForTestSendEmail(MailTemplateKind.AccountActivate);

            // The test model supplies a sample company and user, whose names appear in the
            // rendered subject and greeting.
            MailTemplateUtil.RenderTemplate(template, model, out var subject, out var body);

            Assert.Equal("Activate your account at The Test Company", subject);
            Assert.Contains("Hello John Doe", body);
            Assert.Contains("<a href=\"about:blank\">", body);
        }

        [Fact]
        public void ImageTag_OfferedToEditor_RendersResizedLogo()
        {
            var model = OrganizationMailTemplateModel.CreateEmpty();
            // Exactly one tag in the flattened list must be named Renraro.Logo.
            var logoTag = model.GetTemplateTagsFlatten(null).Single(t => t.Name == "Renraro.Logo").Tag;

            var html = MailTemplateUtil.RenderTemplate(logoTag, model);

            // Even the empty model yields an inline PNG data URI for the logo.
            Assert.Contains("<img src=\"data:image/png;base64,", html);
        }

        [Fact]
        public void SignInCodeTag_OfferedToEditor_RendersTheCode()
        {
            var e = OrganizationMailTemplateModel.CreateEmpty();
            // Reuses the empty model's parts and swaps in only a multi-factor model carrying the
            // code, so the code tag has a value to render.
            var model = new OrganizationMailTemplateModel("", e.Company, e.Organization, e.OrganizationUser, e.Renraro, new MultiFactorAuthenticationModel(482913), e.SchedulerFailedTask);
            // The tag is taken from the empty model's list; only its text matters, and it is
            // rendered against the model that holds the code.
            var codeTag = e.GetTemplateTagsFlatten(null).Single(t => t.Name.EndsWith("SignInCode")).Tag;

            Assert.Equal("482913", MailTemplateUtil.RenderTemplate(codeTag, model));
        }

        [Fact]
        public void Publication_SettingsSurviveXmlRoundTrip()
        {
            var settings = new PXmlPublication("EN, DE", ExportStreamingFormat.Pdf, "pdf", "Catalog", ImageResolution.High, null, true, SuperQueryResultExecute.Export);

            var restored = new PXmlPublication(XElement.Parse(settings.ToXml()));

            // The space after the comma is dropped when the languages are read back.
            Assert.Equal("EN,DE", restored.Languages);
            Assert.Equal(ExportStreamingFormat.Pdf, restored.Parameters.ExportStreamingFormat);
            Assert.Equal(ImageResolution.High, restored.Parameters.ImageResolution);
            // BookletPages was never passed in, yet it reads back as 4 after parsing.
            Assert.Equal(4, restored.Parameters.BookletPages);
            Assert.Equal("Catalog", restored.Parameters.TemplateChoice);
            Assert.Equal(SuperQueryResultExecute.Export, restored.Execute);
        }

        [Fact]
        public void Publication_WithSpacedLanguages_IsSameAsItsClone()
        {
            var settings = new PXmlPublication("EN, DE", null, "pdf", "", ImageResolution.Medium, null, false, SuperQueryResultExecute.Export);
            var publication = Publication.Publication.CreatePublication(1, null, "Catalog", settings, null, "user", null, null);

            // The spaced language list must not make the clone differ from the original.
            Assert.True(publication.IsSamePublication(publication.ClonePublication()));
        }
    }
}
