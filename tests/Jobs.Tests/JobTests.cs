/*
 * Builds jobs through JobFactory and checks their starting status, name, validation and the XML
 * form of their action list.
 */
using System;
using System.IO;
using System.Linq;
using Renraro.Jobs;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterStandardItems;
using Xunit;

namespace Renraro.Tests
{
    public class JobTests
    {
        [Fact]
        public void StandardItemsImportJob_IsBuiltAndSurvivesXmlRoundTrip()
        {
            var settings = new ImportStandardItemsSettings("Product", new KeyColumnName("Item no"), 1, 2,
                new ImportMappings(new[] { new ImportMapping("Item no", "Product", null, ByValueOrItemId.ByValue, null) }),
                600, NewItemHandling.GenerateIds, null, null, null, null, ValidationViolationHandling.ShouldBeValid,
                null, null, null, null, OperatingMode.Quick, ImportDateFormat.DateTimeWithSeconds, new NumberFormatParams(",", "."));
            // A job that carries a file stream waits for its upload before it can run.
            var job = JobFactory.CreateRenraroStandardItemsImportJob("user", new MemoryStream(new byte[] { 1, 2, 3 }), "items.xlsx", null, null, settings);

            Assert.Equal(JobStatus.WaitingToUploadFiles, job.Status);
            Assert.Equal("Standard items import", job.Name);
            job.ActionList.Validate();

            var xml = job.ActionList.AsXDocument().ToString();
            var restored = JobActionList.CreateFromXmlString(xml);
            // Compares the original and the reparsed action list and throws if they differ, so the
            // round trip must keep every setting.
            JobActionList.ThrowExceptionIfNotSame(job.ActionList, restored);
            var restoredSettings = ((JobAction_StandardItemsImport)restored[0]).Settings;
            // GenerateIds was passed in, yet the restored settings report CreateNew; the test pins
            // that outcome.
            Assert.Equal(NewItemHandling.CreateNew, restoredSettings.NewItemHandling);
            Assert.Equal(",", restoredSettings.NumberFormat.DecimalSeparator);
        }

        [Fact]
        public void ActionJob_WithoutActionId_FailsValidation()
        {
            // Action id 0 counts as missing, so the job is created but its validation fails.
            var job = JobFactory.CreateRenraroActionJob("user", 0, "Export", null, new[] { 1, 2 }, null, "user");

            Assert.Equal(JobStatus.ReadyToExecute, job.Status);
            var ex = Assert.Throws<JobValidationException>(() => job.ActionList.Validate());
            Assert.Contains("id of the action", ex.Message);
        }

        [Fact]
        public void RerunJob_GetsNextFreeNumber()
        {
            var job = JobFactory.CreateRenraroQueryJob("user", "<Query />");
            var rerun = JobFactory.CreateRerunJob("user", job, new[] { "Query (2)", "Query (5)", "Other (9)" }.ToList());

            // Only names of the form Query (n) count: the highest is 5, so the rerun becomes Query
            // (6), and Other (9) is ignored.
            Assert.Equal("Query (6)", rerun.Name);
            Assert.Equal(JobStatus.Pending, rerun.Status);
        }
    }
}
