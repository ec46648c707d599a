/*
 * Holds an export job defined by a query, a culture, a file name and an export kind. It is built
 * either from those values or from the XML that AsXElement writes. In that XML the query is stored
 * zipped and Base64-encoded via JobEncodingHelper, and getParametersFromXElement decodes it again.
 * Clone and ThrowExceptionIfNotSameJobAction use the same four values.
 */
using System;
using System.Data.SqlClient;
using System.Xml.Linq;

namespace Renraro.Jobs {

  public class JobAction_SupplierItemsExport : JobAction_Base {

    public override JobActionType ActionType => JobActionType.SupplierItemsExport;
    public string  Query                     { get; private set; }
    public string  Culture                   { get; private set; }
    public string  FileName                  { get; private set; }

    public ExportKind ExportKind { get; private set; }

    #region Constructors
    public JobAction_SupplierItemsExport(string query, string culture, string fileName, ExportKind exportKind) {
      init(query, culture, fileName, exportKind);
    }

    /// <summary>
    /// Reads all four values from the element and stores them through init, the same path the value
    /// constructor takes.
    /// </summary>
    public JobAction_SupplierItemsExport(XElement jobActionXElement) {
      getParametersFromXElement(jobActionXElement, out string query, out string culture, out string fileName, out ExportKind exportKind);

      init(query, culture, fileName, exportKind);
    }

    private void init(string query, string culture, string fileName, ExportKind exportKind) {
      Query    = query;
      Culture  = culture;
      FileName = fileName;
      ExportKind = exportKind;
    }
    #endregion // Constructors

    #region Execute, Serialisation

    /// <summary>
    /// Performs no checks, so any combination of values is accepted.
    /// </summary>
    public override void Validate() {
    }

    public override bool DoesProduceResult() => true;

    /// <summary>
    /// Query is encoded with JobEncodingHelper.Base64ZipString. ExportKind is written as its enum
    /// name, which Enum.TryParse turns back into the value when reading.
    /// </summary>
    public override XElement AsXElement() {
      var result = asXElement(new XElement("Query", JobEncodingHelper.Base64ZipString(Query)),
                              new XElement("Culture", Culture),
                              new XElement("FileName", FileName),
                              new XElement("ExportKind", ExportKind));

      return result;
    }

    #region Serialisation
    /// <summary>
    /// Every child is required (DoNotAllowNull). The ExportKind text must parse with Enum.TryParse,
    /// which matches names case-sensitively and also accepts numeric text; anything else throws an
    /// Exception that quotes the text.
    /// </summary>
    public static void getParametersFromXElement(XElement jobActionXElement, out string query, out string culture, out string fileName, out ExportKind exportKind) {
      XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Query", NullHandling.DoNotAllowNull, out string encodedQuery);

      query = JobEncodingHelper.UnBase64ZipString(encodedQuery);

      XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Culture", NullHandling.DoNotAllowNull, out culture);
      XDocumentUtil.GetStringFromChildElement(jobActionXElement, "FileName", NullHandling.DoNotAllowNull, out fileName);

      XDocumentUtil.GetStringFromChildElement(jobActionXElement, "ExportKind", NullHandling.DoNotAllowNull, out string exportKindText);

      if (!Enum.TryParse(exportKindText, out exportKind)) {
        throw new Exception($"Unknown {nameof(ExportKind)} '{exportKindText}'");
      }
    }
    #endregion Serialisation

    /// <summary>
    /// Runs the base comparison first, then compares the four values one by one under their
    /// property names.
    /// </summary>
    public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare) {
      base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

      JobAction_SupplierItemsExport otherTyped = other as JobAction_SupplierItemsExport;

      CompareHelper.ThrowIfValuesAreNotEqual(nameof(this.Query), Query, otherTyped.Query);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(Culture), Culture, otherTyped.Culture);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(FileName), FileName, otherTyped.FileName);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(ExportKind), ExportKind, otherTyped.ExportKind);

    }

    public override object Clone() {
      JobAction_SupplierItemsExport result = new JobAction_SupplierItemsExport(this.Query,
                                                                              this.Culture,
                                                                              this.FileName,
                                                                              this.ExportKind);

      return result;
    }
    #endregion // Execute, Serialisation

  }
}
