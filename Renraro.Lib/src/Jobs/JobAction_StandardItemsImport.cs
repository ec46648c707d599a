/*
 * Holds a standard-items import job: an Excel file, an optional assets file and the import
 * settings, passed between client and server. On the client the Excel and asset streams are zipped
 * into one upload stream. On the server the job is rebuilt either from stored binary ids or from
 * XML. AsXElement writes the ids and every setting as child elements, and the XElement constructor
 * reads them back through getParametersFromXElement and init under the same element names. Clone
 * and ThrowExceptionIfNotSameJobAction walk the same set of values.
 */
using Renraro.Formatters;

using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterStandardItems;

using Renraro.Properties;

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Jobs {
  /// <summary>
  /// Job action that uploads and imports standard items from an Excel file and optional assets.
  /// </summary>
  public class JobAction_StandardItemsImport : JobAction_UploadAbstract {
    /// <summary>
    /// Both ids stay null for jobs built by the client-side upload constructor. They are set by the
    /// server-side, re-upload and XML constructors.
    /// </summary>
    public Guid? ExcelBinaryId { get; private set; }
    public Guid? AssetsBinaryId { get; private set; }

    /// <summary>
    /// Never null after construction, because init substitutes an all-null settings object when
    /// none is given.
    /// </summary>
    public IImportStandardItemsSettings Settings { get; private set; }

    #region Constructors
    /// <summary>
    /// Builds an upload job on the client. Both files go into a single zip stream named
    /// "StandardItemsImport.zip", and the binary ids stay null.
    /// </summary>
    public static JobAction_StandardItemsImport CreateJobAction_StandardItemsImport(Stream excelFileStream
                                                                                  , string excelFilename
                                                                                  , Stream assetZipFileStream
                                                                                  , string assetFileName
                                                                                  , IImportStandardItemsSettings settings) {
      // just always combine in a zip-file

      var map = new Dictionary<string, Stream>() {
        { excelFilename, excelFileStream }
      };

      // The assets entry is optional. Both file names are keys of the same map, so Dictionary.Add
      // throws ArgumentException if assetFileName equals excelFilename.
      if (assetZipFileStream != null) {
        map.Add(assetFileName, assetZipFileStream);
      }

      var zipStream = StreamZipper.ZipStream(map);

      var result = new JobAction_StandardItemsImport(zipStream, "StandardItemsImport.zip", settings);
      return result;
    }

    /// <summary>
    /// Builds a job from binaries already stored under excelBinaryId and the optional
    /// assetBinaryId. No stream is involved.
    /// </summary>
    public static JobAction_StandardItemsImport CreateJobAction_StandardItemsImport(string filename
                                                                                  , Guid excelBinaryId
                                                                                  , Guid? assetBinaryId
                                                                                  , IImportStandardItemsSettings settings) {
      var result = new JobAction_StandardItemsImport(filename
                                                   , excelBinaryId
                                                   , assetBinaryId
                                                   , settings);
      return result;
    }

    /// <summary>
    /// Constructor at client-side: To upload.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="filename"></param>
    public JobAction_StandardItemsImport(Stream stream, string filename, IImportStandardItemsSettings settings)
      : base(stream, filename) {

      // Binary ids are not known before the upload, so both are passed as null.
      init(null, null, settings);
    }

    /// <summary>
    /// Constructor at server-side: To execute.
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="excelBinaryId"></param>
    public JobAction_StandardItemsImport(string filename, Guid? excelBinaryId, Guid? assetBinaryId, IImportStandardItemsSettings settings)
      : base((Stream)null, null, filename) {

      // The base receives a null stream and a null id alongside the filename; the work is
      // described only by the two binary ids.
      init(excelBinaryId, assetBinaryId, settings);
    }

    /// <summary>
    /// Constructor to re-upload.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="zipBinaryId"></param>
    /// <param name="filename"></param>
    /// <param name="excelBinaryId"></param>
    public JobAction_StandardItemsImport(Stream stream
                                       , Guid? zipBinaryId
                                       , string filename
                                       , Guid? excelBinaryId
                                       , Guid? assetBinaryId
                                       , IImportStandardItemsSettings settings)
      : base(stream
           , zipBinaryId
           , filename) {
      // Clone uses this constructor. It keeps the stream and zip binary id handled by the base
      // while restoring the Excel and asset ids and the settings.
      init(excelBinaryId
         , assetBinaryId
         , settings);
    }

    public JobAction_StandardItemsImport(XElement jobActionXElement)
      : base(jobActionXElement) {
      // The base constructor handles the common job fields. Here only the import-specific children
      // are read, then stored through the same init as the other constructors.
      getParametersFromXElement(jobActionXElement, out Guid? excelBinaryId, out Guid? assetsBinaryId, out IImportStandardItemsSettings settings);

      init(excelBinaryId, assetsBinaryId, settings);
    }
    #endregion // Constructors

    /// <summary>
    /// An upload is needed exactly when a stream to upload is held; a job holding only binary ids
    /// needs none.
    /// </summary>
    public override bool DoesNeedUpload() {
      var result = streamToUpload != null;
      return result;
    }

    /// <summary>
    /// Every constructor goes through init. It stores the ids and replaces null settings with an
    /// object whose nineteen arguments are all null, so later code can read Settings members
    /// without checking Settings itself for null.
    /// </summary>
    public void init(Guid? excelBinaryId, Guid? assetBinaryId, IImportStandardItemsSettings settings) {
      ExcelBinaryId = excelBinaryId;
      AssetsBinaryId = assetBinaryId;

      Settings = settings ?? new ImportStandardItemsSettings(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    public override JobActionType ActionType => JobActionType.StandardItemsImport;

    /// <summary>
    /// Rebuilds the job through the re-upload constructor. Settings go through
    /// CloneAsImportStandardItemsSettings, while the stream, ids and filename are passed as they
    /// are.
    /// </summary>
    public override object Clone() {
      var result = new JobAction_StandardItemsImport((Stream)streamToUpload
                                                    , BinaryId
                                                    , Filename
                                                    , ExcelBinaryId
                                                    , AssetsBinaryId
                                                    , (IImportStandardItemsSettings)Settings.CloneAsImportStandardItemsSettings());
      return result;
    }

    #region Serialisation
    /// <summary>
    /// Reads the values AsXElement writes, under the same element names. Only BaseFeatureName and
    /// KeyColumnName are read with DoNotAllowNull; every other value may be absent and then stays
    /// null.
    /// </summary>
    private void getParametersFromXElement(XElement jobActionXElement
                                         , out Guid? excelBinaryId
                                         , out Guid? assetsBinaryId
                                         , out IImportStandardItemsSettings settings) {

      XDocumentUtil.GetGuidFromChildElement(jobActionXElement, _cExcelBinaryId, NullHandling.AllowNull, out excelBinaryId);
      XDocumentUtil.GetGuidFromChildElement(jobActionXElement, _cAssetsBinaryId, NullHandling.AllowNull, out assetsBinaryId);

      XDocumentUtil.GetStringFromChildElement(jobActionXElement, _cBaseFeatureName, NullHandling.DoNotAllowNull, out string baseFeatureName);
      XDocumentUtil.GetStringFromChildElement(jobActionXElement, _cKeyColumnName, NullHandling.DoNotAllowNull, out string keyColumnName);
      XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, _cHeaderRow, NullHandling.AllowNull, out int? headerRow);
      XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, _cFirstDataRow, NullHandling.AllowNull, out int? firstDataRow);

      // A missing Mappings element passes null to ImportMappings. A present but empty one passes
      // an empty sequence; AsXElement writes such an element when Settings.Mappings is null. Each
      // Mapping child is converted with getMappingFromMappingElement.
      var mappingsElement = jobActionXElement.Element(_cMappingsChildName);
      var mappings = new ImportMappings(mappingsElement?.Elements(_cMappingChildName).Select(me => getMappingFromMappingElement(me)));

      XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, _cCommandTimeout, NullHandling.AllowNull, out int? commandTimeout);

      // Enum settings use their type name as the element name, so renaming one of these enum types
      // changes the XML element, and XML written before the rename no longer supplies that value.
      // ImportDateFormat is the element name for the DateFormat setting.
      NewItemHandling? newItemHandling = XDocumentUtil.GetNullableEnumFromChildElement<NewItemHandling>(jobActionXElement, nameof(NewItemHandling));
      EmptyCellHandling? emptyCellHandling = XDocumentUtil.GetNullableEnumFromChildElement<EmptyCellHandling>(jobActionXElement, nameof(EmptyCellHandling));
      MultiValueHandling? multiValueHandling = XDocumentUtil.GetNullableEnumFromChildElement<MultiValueHandling>(jobActionXElement, nameof(MultiValueHandling));
      UnknownSelectableValueHandling? unknownSelectableValueHandling = XDocumentUtil.GetNullableEnumFromChildElement<UnknownSelectableValueHandling>(jobActionXElement, nameof(UnknownSelectableValueHandling));
      AmbiguousSelectableValueHandling? ambiguousSelectableValueHandling = XDocumentUtil.GetNullableEnumFromChildElement<AmbiguousSelectableValueHandling>(jobActionXElement, nameof(AmbiguousSelectableValueHandling));
      ValidationViolationHandling? validationViolationHandling = XDocumentUtil.GetNullableEnumFromChildElement<ValidationViolationHandling>(jobActionXElement, nameof(ValidationViolationHandling));
      BinaryCantRetrieveHandling? binaryCantRetrieveHandling = XDocumentUtil.GetNullableEnumFromChildElement<BinaryCantRetrieveHandling>(jobActionXElement, nameof(BinaryCantRetrieveHandling));
      AlreadyExistingBinariesHandling? alreadyExistingBinariesHandling = XDocumentUtil.GetNullableEnumFromChildElement<AlreadyExistingBinariesHandling>(jobActionXElement, nameof(AlreadyExistingBinariesHandling));
      EmptyDataTableHandling? emptyDataTableHandling = XDocumentUtil.GetNullableEnumFromChildElement<EmptyDataTableHandling>(jobActionXElement, nameof(EmptyDataTableHandling));
      ReadExistingSelectableValuesHandling? readExistingSelectableValuesHandling = XDocumentUtil.GetNullableEnumFromChildElement<ReadExistingSelectableValuesHandling>(jobActionXElement, nameof(ReadExistingSelectableValuesHandling));

      OperatingMode? operatingMode = XDocumentUtil.GetNullableEnumFromChildElement<OperatingMode>(jobActionXElement, nameof(OperatingMode));
      ImportDateFormat? dateFormat = XDocumentUtil.GetNullableEnumFromChildElement<ImportDateFormat>(jobActionXElement, nameof(ImportDateFormat));

      XDocumentUtil.GetStringFromChildElement(jobActionXElement, _cDecimalSeparatorChildName, NullHandling.AllowNull, out string decimalSeparator);
      XDocumentUtil.GetStringFromChildElement(jobActionXElement, _cGroupSeparatorChildName, NullHandling.AllowNull, out string groupSeparator);
      // A number format is built only when both separators are non-empty. Example: when
      // NumberFormat is null, AsXElement writes "" for both, so reading gives two empty strings
      // and numberFormat is null again. A value with only a decimal separator also comes back as
      // null.
      var numberFormat = !string.IsNullOrEmpty(decimalSeparator) && !string.IsNullOrEmpty(groupSeparator) ? new NumberFormatParams(decimalSeparator, groupSeparator) : null;

      // The argument order must match the ImportStandardItemsSettings constructor; it is the same
      // nineteen-argument order as the all-null default in init.
      settings = new ImportStandardItemsSettings(baseFeatureName
                                               , new KeyColumnName(keyColumnName)
                                               , headerRow
                                               , firstDataRow
                                               , mappings
                                               , commandTimeout
                                               , newItemHandling
                                               , emptyCellHandling
                                               , multiValueHandling
                                               , unknownSelectableValueHandling
                                               , ambiguousSelectableValueHandling
                                               , validationViolationHandling
                                               , binaryCantRetrieveHandling
                                               , alreadyExistingBinariesHandling
                                               , emptyDataTableHandling
                                               , readExistingSelectableValuesHandling
                                               , operatingMode
                                               , dateFormat
                                               , numberFormat);
    }

    /// <summary>
    /// Appends the import-specific children to the element built by the base.
    /// </summary>
    public override XElement AsXElement() {
      var result = base.AsXElement();

      #region Job Action details
      // Each name here must match the one read in getParametersFromXElement. Null values, such as
      // absent ids, a null HeaderRow or null Mappings, give empty elements. A null NumberFormat is
      // written as two empty separator strings.
      result.Add(
        new XElement(_cExcelBinaryId, ExcelBinaryId),
        new XElement(_cAssetsBinaryId, AssetsBinaryId),
        new XElement(_cBaseFeatureName, Settings.BaseFeatureName),
        new XElement(_cKeyColumnName, Settings.KeyColumnName?.Name),
        new XElement(_cHeaderRow, Settings.HeaderRow),
        new XElement(_cFirstDataRow, Settings.FirstDataRow),
        new XElement(_cMappingsChildName, Settings.Mappings?.Select(m => getMappingAsXElement(m))),
        new XElement(_cCommandTimeout, Settings.CommandTimeout),
        new XElement(nameof(NewItemHandling), Settings.NewItemHandling),
        new XElement(nameof(EmptyCellHandling), Settings.EmptyCellHandling),
        new XElement(nameof(MultiValueHandling), Settings.MultiValueHandling),
        new XElement(nameof(UnknownSelectableValueHandling), Settings.UnknownSelectableValueHandling),
        new XElement(nameof(AmbiguousSelectableValueHandling), Settings.AmbiguousSelectableValueHandling),
        new XElement(nameof(ValidationViolationHandling), Settings.ValidationViolationHandling),
        new XElement(nameof(BinaryCantRetrieveHandling), Settings.BinaryCantRetrieveHandling),
        new XElement(nameof(AlreadyExistingBinariesHandling), Settings.AlreadyExistingBinariesHandling),
        new XElement(nameof(EmptyDataTableHandling), Settings.EmptyDataTableHandling),
        new XElement(nameof(ReadExistingSelectableValuesHandling), Settings.ReadExistingSelectableValuesHandling),
        new XElement(nameof(OperatingMode), Settings.OperatingMode),
        new XElement(nameof(ImportDateFormat), Settings.DateFormat),
        new XElement(_cDecimalSeparatorChildName, Settings.NumberFormat?.DecimalSeparator ?? ""),
        new XElement(_cGroupSeparatorChildName, Settings.NumberFormat?.GroupSeparator ?? "")
        );

      #endregion Job Action details

      return result;
    }

    /// <summary>
    /// Writes one mapping as a Mapping element with five children; getMappingFromMappingElement
    /// reads the same five names.
    /// </summary>
    private XElement getMappingAsXElement(ImportMapping m) {
      var result = new XElement(_cMappingChildName
                              , new XElement(_cExcelHeader, m.ExcelHeader)
                              , new XElement(_cFeatureNameOrId, m.FeatureNameOrId)
                              , new XElement(_cLanguage, m.Language)
                              , new XElement(_cByValueOrItemId, m.ByValueOrItemId)
                              , new XElement(_cDoImport, m.DoImport)
                              );

      return result;
    }

    /// <summary>
    /// All five mapping values are read as nullable, so a Mapping element with missing children
    /// still yields an ImportMapping, with nulls for the missing parts.
    /// </summary>
    private ImportMapping getMappingFromMappingElement(XElement mappingElement) {
      XDocumentUtil.GetStringFromChildElement(mappingElement, _cExcelHeader, NullHandling.AllowNull, out string excelHeader);
      XDocumentUtil.GetStringFromChildElement(mappingElement, _cFeatureNameOrId, NullHandling.AllowNull, out string featureNameOrId);
      XDocumentUtil.GetStringFromChildElement(mappingElement, _cLanguage, NullHandling.AllowNull, out string language);

      var byValueOrItemId = XDocumentUtil.GetNullableEnumFromChildElement<ByValueOrItemId>(mappingElement, _cByValueOrItemId);
      XDocumentUtil.GetBoolFromChildElement(mappingElement, _cDoImport, NullHandling.AllowNull, out bool? doImport);

      var result = new ImportMapping(excelHeader, featureNameOrId, language, byValueOrItemId, doImport);

      return result;
    }
    #endregion Serialisation

    #region ThrowExceptionIfNotSameJobAction
    /// <summary>
    /// These element names are shared by AsXElement, the parsing methods and the comparison labels.
    /// Changing a string changes the XML format, and XML written with the old name no longer
    /// supplies that value.
    /// </summary>
    static string _cExcelBinaryId = "ExcelBinaryId";
    static string _cAssetsBinaryId = "AssetsBinaryId";
    static string _cBaseFeatureName = "BaseFeatureName";
    static string _cKeyColumnName = "KeyColumnName";
    static string _cHeaderRow = "HeaderRow";
    static string _cFirstDataRow = "FirstDataRow";
    static string _cMappingsChildName = "Mappings";
    static string _cMappingChildName = "Mapping";
    static string _cCommandTimeout = "CommandTimeout";
    static string _cDecimalSeparatorChildName = "DecimalSeparator";
    static string _cGroupSeparatorChildName = "GroupSeparator";
    static string _cExcelHeader = "ExcelHeader";
    static string _cFeatureNameOrId = "FeatureNameOrId";
    static string _cLanguage = "Language";
    static string _cByValueOrItemId = "ByValueOrItemId";
    static string _cDoImport = "DoImport";

    /// <summary>
    /// Runs the base comparison first, then compares every value that AsXElement serialises,
    /// labelling each by its element name. NumberFormat is labelled with the NumberFormatParams
    /// type name instead.
    /// </summary>
    public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare) {
      base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

      var otherTyped = other as JobAction_StandardItemsImport;

      #region Job Action details
      CompareHelper.ThrowIfValuesAreNotEqual(_cExcelBinaryId, ExcelBinaryId, otherTyped.ExcelBinaryId);
      CompareHelper.ThrowIfValuesAreNotEqual(_cAssetsBinaryId, AssetsBinaryId, otherTyped.AssetsBinaryId);

      CompareHelper.ThrowIfValuesAreNotEqual(_cBaseFeatureName, Settings.BaseFeatureName, otherTyped.Settings.BaseFeatureName);
      CompareHelper.ThrowIfValuesAreNotEqual(_cKeyColumnName, Settings.KeyColumnName, otherTyped.Settings.KeyColumnName);
      CompareHelper.ThrowIfValuesAreNotEqual(_cHeaderRow, Settings.HeaderRow, otherTyped.Settings.HeaderRow);
      CompareHelper.ThrowIfValuesAreNotEqual(_cFirstDataRow, Settings.FirstDataRow, otherTyped.Settings.FirstDataRow);
      CompareHelper.ThrowIfValuesAreNotEqual(_cMappingsChildName, Settings.Mappings, otherTyped.Settings.Mappings);
      CompareHelper.ThrowIfValuesAreNotEqual(_cCommandTimeout, Settings.CommandTimeout, otherTyped.Settings.CommandTimeout);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(NewItemHandling), Settings.NewItemHandling, otherTyped.Settings.NewItemHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(EmptyCellHandling), Settings.EmptyCellHandling, otherTyped.Settings.EmptyCellHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(MultiValueHandling), Settings.MultiValueHandling, otherTyped.Settings.MultiValueHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(UnknownSelectableValueHandling), Settings.UnknownSelectableValueHandling, otherTyped.Settings.UnknownSelectableValueHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(AmbiguousSelectableValueHandling), Settings.AmbiguousSelectableValueHandling, otherTyped.Settings.AmbiguousSelectableValueHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(ValidationViolationHandling), Settings.ValidationViolationHandling, otherTyped.Settings.ValidationViolationHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(BinaryCantRetrieveHandling), Settings.BinaryCantRetrieveHandling, otherTyped.Settings.BinaryCantRetrieveHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(AlreadyExistingBinariesHandling), Settings.AlreadyExistingBinariesHandling, otherTyped.Settings.AlreadyExistingBinariesHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(EmptyDataTableHandling), Settings.EmptyDataTableHandling, otherTyped.Settings.EmptyDataTableHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(ReadExistingSelectableValuesHandling), Settings.ReadExistingSelectableValuesHandling, otherTyped.Settings.ReadExistingSelectableValuesHandling);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(OperatingMode), Settings.OperatingMode, otherTyped.Settings.OperatingMode);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(ImportDateFormat), Settings.DateFormat, otherTyped.Settings.DateFormat);
      CompareHelper.ThrowIfValuesAreNotEqual(nameof(NumberFormatParams), Settings.NumberFormat, otherTyped.Settings.NumberFormat);
      #endregion Job Action details
    }
    #endregion ThrowExceptionIfNotSameJobAction
  }
}
