/*
 * Packages an Excel file and an optional asset archive into one zip stream and carries five import
 * settings with it as a job action. All three constructors end in init, which is the only place
 * the settings are assigned. AsXElement appends the five settings as child elements after the base
 * element, and the XElement constructor reads those same elements back through
 * getParametersFromXElement, so a serialized action can be rebuilt. Clone and
 * ThrowExceptionIfNotSameJobAction both carry or compare all five settings on top of what the base
 * handles.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Linq;
using Renraro.Formatters;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;

namespace Renraro.Jobs
{
    public class JobAction_SupplierItemsImport : JobAction_UploadAbstract
    {
        /// <summary>
        /// Like the other four settings, this has a private setter and is assigned only by init, so
        /// it cannot change after construction.
        /// </summary>
        public int BeseFeatureId { get; private set; }
        public SupplierItemStatus WantedNewItemStatus { get; private set; }
        public MandatoryValuesHandling MandatoryValuesHandling { get; private set; }
        public LockedItemHandling LockedItemHandling { get; private set; }
        public string Culture { get; private set; }

        public override JobActionType ActionType
        {
            get
            {
                return JobActionType.SupplierItemsImport;
            }
        }

        /// <summary>
        /// Builds the action from raw upload streams. The returned action holds the zip and a fixed
        /// file name, not the caller's Excel stream or its name.
        /// </summary>
        public static JobAction_SupplierItemsImport CreateJobAction_SupplierItemsImport(Stream excelFileStream, string excelFilename, Stream assetZipFileStream, string assetFileName, int beseFeatureId, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, LockedItemHandling lockedItemHandling, string culture)
        {
            // The dictionary is keyed by file name, so an asset name equal to excelFilename makes
            // Add throw an ArgumentException before any zipping happens.
            Dictionary<string, Stream> streamsToZip = new Dictionary<string, Stream>() { { excelFilename, excelFileStream } };
            // A null asset stream means the zip gets only the Excel entry, and assetFileName is
            // then ignored.
            if (assetZipFileStream != null) { streamsToZip.Add(assetFileName, assetZipFileStream); }

            MemoryStream zippedStream = StreamZipper.ZipStream(streamsToZip);

            // Whatever names the caller passed, the stored file name is always
            // "SupplierItemsImport.zip".
            JobAction_SupplierItemsImport jaSupplierItemsImport = new JobAction_SupplierItemsImport(zippedStream, "SupplierItemsImport.zip", beseFeatureId, wantedNewItemStatus, mandatoryValuesHandling, lockedItemHandling, culture);
            return jaSupplierItemsImport;
        }

        public JobAction_SupplierItemsImport(Stream stream, string filename, int beseFeatureId, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, LockedItemHandling lockedItemHandling, string culture) : base (stream, filename)
        {
            init(beseFeatureId, wantedNewItemStatus, mandatoryValuesHandling, lockedItemHandling, culture);
        }

        /// <summary>
        /// Differs from the previous constructor only by passing binaryId to the base. Clone uses
        /// this overload so the existing BinaryId carries over to the copy.
        /// </summary>
        public JobAction_SupplierItemsImport(Stream stream, Nullable<Guid> binaryId, string filename, int beseFeatureId, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, LockedItemHandling lockedItemHandling, string culture) : base(stream, binaryId, filename)
        {
            init(beseFeatureId, wantedNewItemStatus, mandatoryValuesHandling, lockedItemHandling, culture);
        }

        /// <summary>
        /// The base reads its own part of the element first. Then the five settings are parsed, and
        /// any FormatException from the parsing leaves this constructor unfinished.
        /// </summary>
        public JobAction_SupplierItemsImport(XElement jobActionXElement) : base(jobActionXElement)
        {
            int beseFeatureId;
            SupplierItemStatus wantedNewItemStatus;
            MandatoryValuesHandling mandatoryValuesHandling;
            LockedItemHandling lockedItemHandling;
            string culture;

            getParametersFromXElement(jobActionXElement, out beseFeatureId, out wantedNewItemStatus, out mandatoryValuesHandling, out lockedItemHandling, out culture);

            init(beseFeatureId, wantedNewItemStatus, mandatoryValuesHandling, lockedItemHandling, culture);
        }

        /// <summary>
        /// Matches the zip that CreateJobAction_SupplierItemsImport produces.
        /// </summary>
        public override BinaryStorageKind GetBinaryStoragerKind()
        {
            return BinaryStorageKind.ZipFile;
        }

        /// <summary>
        /// The element names written here must match the names getParametersFromXElement reads.
        /// Renaming one on either side breaks reading back a saved action.
        /// </summary>
        public override XElement AsXElement()
        {
            XElement xe = base.AsXElement();

            xe.Add(new XElement("BeseFeatureId", this.BeseFeatureId));
            // The enum values are written as text, which Enum.TryParse accepts when the element is
            // read back.
            xe.Add(new XElement("WantedNewItemStatus", this.WantedNewItemStatus));
            xe.Add(new XElement("MandatoryValuesHandling", this.MandatoryValuesHandling));
            xe.Add(new XElement("LockedItemHandling", this.LockedItemHandling));
            xe.Add(new XElement("Culture", this.Culture));

            return xe;
        }

        public override void Validate()
        {

        }

        public override object Clone()
        {
            // Passes the same streamToUpload reference the original holds, together with its
            // BinaryId, file name and all five settings.
            JobAction_SupplierItemsImport cloned = new JobAction_SupplierItemsImport(this.streamToUpload, this.BinaryId, this.Filename, this.BeseFeatureId, this.WantedNewItemStatus, this.MandatoryValuesHandling, this.LockedItemHandling, this.Culture);
            return cloned;
        }

        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            // The base comparison runs first. Only after it returns are the five settings
            // compared, in the same order AsXElement writes them.
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

            JobAction_SupplierItemsImport otherTyped = other as JobAction_SupplierItemsImport;

            CompareHelper.ThrowIfValuesAreNotEqual<int>("BeseFeatureId", this.BeseFeatureId, otherTyped.BeseFeatureId);
            CompareHelper.ThrowIfValuesAreNotEqual<SupplierItemStatus>("WantedNewItemStatus", this.WantedNewItemStatus, otherTyped.WantedNewItemStatus);
            CompareHelper.ThrowIfValuesAreNotEqual<MandatoryValuesHandling>("MandatoryValuesHandling", this.MandatoryValuesHandling, otherTyped.MandatoryValuesHandling);
            CompareHelper.ThrowIfValuesAreNotEqual<LockedItemHandling>("LockedItemHandling", this.LockedItemHandling, otherTyped.LockedItemHandling);
            // Culture is compared as a plain string, so "de-DE" and "de-de" count as different
            // values.
            CompareHelper.ThrowIfValuesAreNotEqual<string>("Culture", this.Culture, otherTyped.Culture);
        }

        /// <summary>
        /// The single assignment point for the settings, shared by all three constructors.
        /// </summary>
        private void init(int beseFeatureId, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, LockedItemHandling lockedItemHandling, string culture)
        {
            this.BeseFeatureId = beseFeatureId;
            this.WantedNewItemStatus = wantedNewItemStatus;
            this.MandatoryValuesHandling = mandatoryValuesHandling;
            this.LockedItemHandling = lockedItemHandling;
            this.Culture = culture;
        }

        /// <summary>
        /// Each child element is fetched as text with NullHandling.DoNotAllowNull and then parsed
        /// into its typed out value. For example, "42" yields 42, while "4x2" raises a
        /// FormatException naming the bad text.
        /// </summary>
        private void getParametersFromXElement(XElement jobActionXElement, out int beseFeatureId, out SupplierItemStatus wantedNewItemStatus, out MandatoryValuesHandling mandatoryValuesHandling, out LockedItemHandling lockedItemHandling, out string culture)
        {
            string beseFeatureIdAsString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "BeseFeatureId", NullHandling.DoNotAllowNull, out beseFeatureIdAsString);
            // An unparsable id raises a FormatException instead of leaving beseFeatureId at 0.
            if (!Int32.TryParse(beseFeatureIdAsString, out beseFeatureId)) { throw new FormatException("BeseFeatureId cannot be parsed: " + beseFeatureIdAsString); }

            // Because numeric strings are accepted, a number that matches no defined member still
            // parses and is stored as that enum value.
            string wantedNewItemStatusAsString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "WantedNewItemStatus", NullHandling.DoNotAllowNull, out wantedNewItemStatusAsString);
            // Enum.TryParse accepts both the member name that AsXElement writes and a numeric
            // string. On failure a FormatException is raised.
            if (!Enum.TryParse<SupplierItemStatus>(wantedNewItemStatusAsString, out wantedNewItemStatus)) { throw new FormatException("WantedNewItemStatus cannot be parsed: " + wantedNewItemStatusAsString); }

            string mandatoryValuesHandlingAsString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "MandatoryValuesHandling", NullHandling.DoNotAllowNull, out mandatoryValuesHandlingAsString);
            // Same rule as the status: unparsable text raises a FormatException.
            if (!Enum.TryParse<MandatoryValuesHandling>(mandatoryValuesHandlingAsString, out mandatoryValuesHandling)) { throw new FormatException("MandatoryValuesHandling cannot be parsed: " + mandatoryValuesHandlingAsString); }

            string lockedItemHandlingAsString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "LockedItemHandling", NullHandling.DoNotAllowNull, out lockedItemHandlingAsString);
            // Same rule: unparsable text raises a FormatException.
            if (!Enum.TryParse<LockedItemHandling>(lockedItemHandlingAsString, out lockedItemHandling)) { throw new FormatException("LockedItemHandling cannot be parsed: " + lockedItemHandlingAsString); }

            // Culture is passed through as the raw text, with no parsing or check that it names a
            // real culture.
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Culture", NullHandling.DoNotAllowNull, out culture);
        }
    }
}
