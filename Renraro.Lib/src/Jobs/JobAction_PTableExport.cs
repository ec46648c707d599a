/*
 * Holds the settings of one export job action (query, culture, file name and export kind) and
 * converts them to and from an XML element. Both constructors funnel into init, so an action built
 * directly and one read back from XML end up with the same four property values. On the XML side
 * the query is packed by JobEncodingHelper.Base64ZipString when written and unpacked by
 * UnBase64ZipString when read. Cloning and equality checks work only on these four properties on
 * top of the base class checks.
 */
using System;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobAction_PTableExport : JobAction_Base
    {
        public override JobActionType ActionType
        {
            get { return JobActionType.PTableExport; }
        }

        public string Query { get; private set; }
        public string Culture { get; private set; }
        public string FileName { get; private set; }
        public ExportKind ExportKind { get; private set; }

        public JobAction_PTableExport(string query, string culture, string fileName, ExportKind exportKind)
        {
            init(query, culture, fileName, exportKind);
        }

        public JobAction_PTableExport(XElement jobActionXElement)
        {
            string query;
            string culture;
            string fileName;
            ExportKind exportKind;

            // Only the four child elements named here are read; a missing or unparseable
            // ExportKind stops construction with an exception.
            getParametersFromXElement(jobActionXElement, out query, out culture, out fileName, out exportKind);
            init(query, culture, fileName, exportKind);
        }

        private void init(string query, string culture, string fileName, ExportKind exportKind)
        {
            this.Query = query;
            this.Culture = culture;
            this.FileName = fileName;
            this.ExportKind = exportKind;
        }

        public override void Validate()
        {
            // nothing special to validate
        }

        public override bool DoesProduceResult()
        {
            return true;
        }

        public override XElement AsXElement()
        {
            // ExportKind is written as its enum name, which is the form Enum.TryParse reads back
            // in getParametersFromXElement.
            return asXElement(
                new XElement("Query", JobEncodingHelper.Base64ZipString(Query)),
                new XElement("Culture", Culture),
                new XElement("FileName", FileName),
                new XElement("ExportKind", ExportKind)
                );
        }

        public static void getParametersFromXElement(XElement jobActionXElement, out string query, out string culture, out string fileName, out ExportKind exportKind)
        {
            string queryFromXml;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Query", NullHandling.DoNotAllowNull, out queryFromXml);
            // Undoes the Base64ZipString packing from AsXElement, so a query round-trips
            // unchanged.
            query = JobEncodingHelper.UnBase64ZipString(queryFromXml);

            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Culture", NullHandling.DoNotAllowNull, out culture);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "FileName", NullHandling.DoNotAllowNull, out fileName);

            string exportKindString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "ExportKind", NullHandling.DoNotAllowNull, out exportKindString);
            // An unrecognised name such as "Foo" fails TryParse and throws with a message naming
            // the field and the bad text.
            if (!Enum.TryParse(exportKindString, out exportKind)){
                throw new Exception(string.Format("Unknown {0} '{1}'", "ExportKind", exportKindString));
            }
        }

        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            // The base comparison runs first; the fields are then compared in order and the first
            // mismatch throws, naming that field.
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);
            
            JobAction_PTableExport otherExport = other as JobAction_PTableExport;
            CompareHelper.ThrowIfValuesAreNotEqual("Query", Query, otherExport.Query);
            CompareHelper.ThrowIfValuesAreNotEqual("Culture", Culture, otherExport.Culture);
            CompareHelper.ThrowIfValuesAreNotEqual("FileName", FileName, otherExport.FileName);
            CompareHelper.ThrowIfValuesAreNotEqual("ExportKind", ExportKind, otherExport.ExportKind);
        }

        public override object Clone()
        {
            // The copy is made through the direct constructor, so it needs no XML round trip.
            return new JobAction_PTableExport(Query, Culture, FileName, ExportKind);
        }
    }
}
