/*
 * Builds an import job action that carries an uploaded zip plus three import settings: the wanted
 * new item status, the mandatory values handling and the culture. The static factory zips a
 * spreadsheet stream and an optional asset stream into one archive and passes it to the stream
 * constructor. The upload base class keeps the stream, binary id and file name and writes its own
 * XML; this class adds three child elements after it and reads them back in
 * getParametersFromXElement. The reported storage kind is ZipFile, which matches the archive the
 * factory builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Renraro.Formatters;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;

namespace Renraro.Jobs
{
    public class JobAction_PTableImport : JobAction_UploadAbstract
    {
        public SupplierItemStatus WantedNewItemStatus { get; private set; }
        public MandatoryValuesHandling MandatoryValuesHandling { get; private set; }
        public string Culture { get; private set; }

        public override JobActionType ActionType
        {
            get { return JobActionType.PTableImport; }
        }

        /// <summary>
        /// Each input stream becomes a zip entry keyed by its file name. With only "items.xlsx" the
        /// archive has one entry; adding an asset zip gives two. The result is always named
        /// "PTableImport.zip".
        /// </summary>
        public static JobAction_PTableImport CreateJobAction_PTableImport(Stream excelFileStream, string excelFilename,
                                                                          Stream assetZipFileStream, string assetFileName,
                                                                          SupplierItemStatus wantedNewItemStatus,
                                                                          MandatoryValuesHandling mandatoryValuesHandling,
                                                                          string culture)
        {
            // The dictionary initializer calls Add, so a null excelFilename throws
            // ArgumentNullException.
            Dictionary<string, Stream> content = new Dictionary<string, Stream>() { { excelFilename, excelFileStream } };
            if (assetZipFileStream != null)
            {
                // Add throws ArgumentException if assetFileName equals excelFilename, because both
                // would use the same key.
                content.Add(assetFileName, assetZipFileStream);
            }
            return new JobAction_PTableImport(StreamZipper.ZipStream(content), "PTableImport.zip", wantedNewItemStatus, mandatoryValuesHandling, culture);
        }

        public JobAction_PTableImport(Stream stream, string filename, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, string culture)
            : base(stream, filename)
        {
            init(wantedNewItemStatus, mandatoryValuesHandling, culture);
        }

        /// <summary>
        /// This overload also takes a binary id, which Clone uses to carry over the base's
        /// BinaryId.
        /// </summary>
        public JobAction_PTableImport(Stream stream, Guid? binaryId, string filename, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, string culture)
            : base(stream, binaryId, filename)
        {
            init(wantedNewItemStatus, mandatoryValuesHandling, culture);
        }

        public JobAction_PTableImport(XElement jobActionXElement)
            : base(jobActionXElement)
        {
            SupplierItemStatus wantedNewItemStatus;
            MandatoryValuesHandling mandatoryValuesHandling;
            string culture;

            // The base constructor has already parsed the shared upload part, so only this class's
            // three elements are read here.
            getParametersFromXElement(jobActionXElement, out wantedNewItemStatus, out mandatoryValuesHandling, out culture);

            init(wantedNewItemStatus, mandatoryValuesHandling, culture);
        }

        public override BinaryStorageKind GetBinaryStoragerKind()
        {
            return BinaryStorageKind.ZipFile;
        }

        public override XElement AsXElement()
        {
            // The three settings are appended after whatever the base element already holds; enums
            // are written by name.
            XElement asXElement = base.AsXElement();
            asXElement.Add(new XElement("WantedNewItemStatus", WantedNewItemStatus));
            asXElement.Add(new XElement("MandatoryValuesHandling", MandatoryValuesHandling));
            asXElement.Add(new XElement("Culture", Culture));
            return asXElement;
        }

        public override void Validate()
        {
            // nothing special to validate
        }

        public override object Clone()
        {
            // Reuses the base's streamToUpload and BinaryId instead of zipping the content again.
            return new JobAction_PTableImport(streamToUpload, BinaryId, Filename, WantedNewItemStatus, MandatoryValuesHandling, Culture);
        }

        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            // The base check runs first. The settings are then compared one by one, and the first
            // difference throws with that field's name.
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

            JobAction_PTableImport otherPTable = other as JobAction_PTableImport;
            CompareHelper.ThrowIfValuesAreNotEqual("WantedNewItemStatus", WantedNewItemStatus, otherPTable.WantedNewItemStatus);
            CompareHelper.ThrowIfValuesAreNotEqual("MandatoryValuesHandling", MandatoryValuesHandling, otherPTable.MandatoryValuesHandling);
            CompareHelper.ThrowIfValuesAreNotEqual("Culture", Culture, otherPTable.Culture);
        }

        private void init(SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, string culture)
        {
            WantedNewItemStatus = wantedNewItemStatus;
            MandatoryValuesHandling = mandatoryValuesHandling;
            Culture = culture;
        }

        private void getParametersFromXElement(XElement jobActionXElement, out SupplierItemStatus wantedNewItemStatus, out MandatoryValuesHandling mandatoryValuesHandling,
                                               out string culture)
        {
            string wantedNewItemStatusString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "WantedNewItemStatus", NullHandling.DoNotAllowNull, out wantedNewItemStatusString);
            // TryParse's result is ignored. An unparseable status leaves wantedNewItemStatus at
            // the enum's default (value 0) rather than throwing, unlike the export action's
            // ExportKind.
            Enum.TryParse(wantedNewItemStatusString, out wantedNewItemStatus);

            string mandatoryValuesHandlingString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "MandatoryValuesHandling", NullHandling.DoNotAllowNull, out mandatoryValuesHandlingString);
            // The same applies here: unparseable text yields the default (value 0)
            // MandatoryValuesHandling.
            Enum.TryParse(mandatoryValuesHandlingString, out mandatoryValuesHandling);

            // The culture is taken as the raw string, with no parsing or check.
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Culture", NullHandling.DoNotAllowNull, out culture);
        }
    }
}
