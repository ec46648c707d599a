/*
 * Builds the default set of import mappings, one per spreadsheet column, which pairs each column
 * header with the feature or parent designator it should be imported into. The Stream and
 * worksheet overloads load a DataTable through ExcelToDataTable, and the DataTable overload takes
 * its column names. Every overload ends in getDefaultImportMappings, which resolves the base
 * feature and its optional stage feature once. It then classifies each column name through
 * StandardColumnNameUtil and ColumnNameUtil and turns the result into an ImportMapping. Mappings
 * are added in the same order as the column names arrive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Renraro.ImporterCommon;
using Renraro.Lib;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Lorviro.Dal;
using NativeExcel;

namespace Renraro.ImporterStandardItems
{
	public static class ImportMappingsDefaultUtil
	{
		public static ImportMappings GetDefaultImportMappings(Stream excelFileStream, string baseFeatureName, int? headerRow, ICFeatures featureCache)
		{
			// The header row is passed through unchanged, and only the column names of the loaded
			// table are used further on.
			DataTable dataTable = ExcelToDataTable.LoadEmptyDataTableFromStream(excelFileStream, headerRow);
			var res = GetDefaultImportMappings(dataTable, baseFeatureName, featureCache);
			return res;
		}

		public static ImportMappings GetDefaultImportMappings(IWorksheet worksheet, string baseFeatureName, int? headerRow, ICFeatures featureCache)
		{
			DataTable dataTable = ExcelToDataTable.LoadEmptyDataTableFromWorkbook(worksheet, headerRow);
			var res = GetDefaultImportMappings(dataTable, baseFeatureName, featureCache);
		    return res;
		}

		public static ImportMappings GetDefaultImportMappings(DataTable dataTable, string baseFeatureName, ICFeatures featureCache)
		{
		    // Columns are read in the DataTable's column order, so the mappings follow the sheet's
		    // left-to-right column order.
		    var res = GetDefaultImportMappings(dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName), baseFeatureName, featureCache);
		    return res;
		}

        public static ImportMappings GetDefaultImportMappings(IEnumerable<string> columnNames, string baseFeatureName, ICFeatures featureCache)
		{
		    var res = getDefaultImportMappings(columnNames, baseFeatureName, featureCache);
		    return res;
		}

        /// <summary>Obs! Prefer to use .GetDefaultImportMappings method</summary>
        public static ImportMappings getDefaultImportMappings(IEnumerable<string> columnNames, string baseFeatureName, ICFeatures featureCache)
        {
            // One mapping is added for every input name, including names that match nothing, so
            // the result has as many entries as there are names and is empty for an empty
            // sequence.
            ImportMappings res = new ImportMappings();

            // The base feature may be given by name or by id; if neither resolves, the import
            // cannot proceed and PImportStdBaseFeatureDoesNotExist is thrown with the supplied
            // name in the message.
            var baseFeature = featureCache.GetCFeatureByNameOrId(baseFeatureName);
            if (baseFeature == null)
            {
                throw new PImportStdBaseFeatureDoesNotExist($"The feature which to import to does not exist. Name supplied was '{CommonUtil.OutputStringOrEmpty(baseFeatureName)}'");
            }

            // A positive StageType is treated as the id of a stage feature; zero or below means no
            // stage feature, and null is passed to the column classification.
            var stageFeature = baseFeature.StageType > 0 ? featureCache.GetByID(baseFeature.StageType) : null;


            foreach (string columnName in columnNames)
            {
                // Besides the column type, the classification returns featureNameLanguageExt,
                // which is read only in the Feature case below.
                DataTableColumnType? columnType = StandardColumnNameUtil.GetColumnTypeFromColumnName(featureCache, columnName, baseFeature, stageFeature, out var featureNameLanguageExt);

                
                string columnNameWithoutExcelHeaderDetails;
                string language;
                CommentKind commentKind;
                IdDesignator designator;
                // Of the split parts, only the header text without its details and the language
                // are used; commentKind and designator are not read afterwards.
                ColumnNameUtil.SplitColumnName(columnName, out columnNameWithoutExcelHeaderDetails, out language, out commentKind, out designator);

                // An unrecognised column (null type) maps to no feature but keeps its parsed
                // language, with the last flag false. A Feature column maps to the parsed feature
                // name and language, with the flag true when the header lacks either an id
                // designator or a language. Parent, ParentId, ParentPath and ToParentPath columns
                // map to fixed designator constants with an empty language and the flag true. Any
                // other enum value throws, so a new DataTableColumnType needs a case here.
                var ncolumn = columnType == null ? new ImportMapping(
                        columnName,
                        null,
                        language, ByValueOrItemId.ByValue, false)
                    : columnType switch
                    {
                        DataTableColumnType.Feature => new ImportMapping(
                            columnName, featureNameLanguageExt.Name,
                            featureNameLanguageExt.Language, ByValueOrItemId.ByValue, !featureNameLanguageExt.HasIdDesignator || !featureNameLanguageExt.HasLanguage),
                        DataTableColumnType.Comment => new ImportMapping(columnName, columnNameWithoutExcelHeaderDetails,
                            language, ByValueOrItemId.ByValue, false),

                        DataTableColumnType.ParentPath => new ImportMapping(
                            columnName, CommonImportExportConstants.ParentPathDesignator, "",
                            ByValueOrItemId.ByValue, true),

                        DataTableColumnType.Parent => new ImportMapping(
                            columnName, CommonImportExportConstants.ParentDesignator, "",
                            ByValueOrItemId.ByValue, true),

                        DataTableColumnType.ParentId => new ImportMapping(
                            columnName, CommonImportExportConstants.ParentIdDesignator, "",
                            ByValueOrItemId.ByValue, true),

                        DataTableColumnType.ToParentPath =>
                            new ImportMapping(columnName,
                                CommonImportExportConstants.ToParentPathDesignator, "", ByValueOrItemId.ByValue, true),
                        _ => throw new Exception($"Unknown {nameof(DataTableColumnType)} '{columnType}'")
                    };
                res.Add(ncolumn);
            }

            return res;
        }
	}
}
