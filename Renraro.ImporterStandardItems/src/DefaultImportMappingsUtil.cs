/*
 * Builds a default set of import mappings from a spreadsheet's header names, one mapping per
 * column in column order. The stream and worksheet overloads load a DataTable using the header
 * row, and its column names go to the core routine. That routine first resolves the target feature
 * from the cache. It then classifies each column name and maps it to a parent designator, a
 * feature, a comment or a not-recognized marker.
 */
using NativeExcel;
using Renraro.Model.ImporterExporterCommon;
using Lorviro.Dal;
using System;
using System.Collections.Generic;
using System.Data;
using Renraro.Model.ImporterStandardItems;
using C = Renraro.Model.ImporterExporterCommon.CommonImportExportConstants;
using M=Renraro.Model.ImporterStandardItems.ImportMappings;
using I = Renraro.ImporterCommon.ExcelToDataTable;
using System.Linq;
using Renraro.Model.ImporterCommon;
using Renraro.ImporterCommon;
using System.Collections;
using System.IO;

namespace Renraro.ImporterStandardItems
{
    public static class DefaultImportMappingsUtil
    {
        public static ImportMappings GetDefaultImportMappings(Stream excelFileStream, string baseFeatureName, int? headerRow, 
            ICFeatures featureCache )
        {
            // Only the column names of this table are used below, so any rows it holds do not
            // affect the result.
            DataTable table = I.LoadEmptyDataTableFromStream(excelFileStream, headerRow );
            return GetDefaultImportMappings(table, baseFeatureName, featureCache);
        }

        public static ImportMappings GetDefaultImportMappings(IWorksheet worksheet, string baseFeatureName, int? headerRow, 
            ICFeatures featureCache)
        {
            DataTable table = I.LoadEmptyDataTableFromWorkbook(worksheet, headerRow);
            return GetDefaultImportMappings(table, baseFeatureName, featureCache);
        }
        public static ImportMappings GetDefaultImportMappings(DataTable dataTable, string baseFeatureName, ICFeatures featureCache)
        {
            // The columns keep their table order, so the mappings come out in that same order.
            return GetDefaultImportMappings(from c in dataTable.Columns.Cast<DataColumn>() select c.ColumnName, baseFeatureName, featureCache);
        }

        public static ImportMappings GetDefaultImportMappings(IEnumerable<string> columnNames, string baseFeatureName,
            ICFeatures featureCache)
        {
            return getDefaultImportMappings(columnNames, baseFeatureName, featureCache);
        }

        public static ImportMappings getDefaultImportMappings(IEnumerable<string> columnNames, string baseFeatureName, 
            ICFeatures featureCache)
        {
            var importMappings = new ImportMappings();
            // The base feature is resolved once, by name or id, and reused to classify every
            // column. If it is missing, the call fails before any mapping is made.
            var feature = featureCache.GetCFeatureByNameOrId(baseFeatureName);
            if (feature == null)
            {
                throw new PImportStdBaseFeatureDoesNotExist("The feature which to import to does not exist. Name supplied was '"+ CommonUtil.OutputStringOrEmpty(baseFeatureName)+"'");
            }
            foreach (var sourceColumnName in columnNames )
            {
                {
                    // Both classifying and splitting work on the raw header, and the column type
                    // decides which results feed the mapping. A null type means the header matched
                    // no known column form.
                    var dataTableColumnType = StandardColumnNameUtil.GetColumnTypeFromColumnName(featureCache, sourceColumnName, feature, out FeatureNameLanguageExt featureNameAndLanguage);
                    ColumnNameUtil.SplitColumnName(sourceColumnName, out string name, out string language, out CommentKind commentKind, out IdDesignator idDesignator );
                    ImportMapping importMapping;
                    if(dataTableColumnType != null)
                    {
                        switch (dataTableColumnType.Value)
                        {
                            case DataTableColumnType.ParentPath:
                                // Parent columns point at a fixed designator with an empty
                                // language, whatever language the header carried.
                                importMapping = new ImportMapping(sourceColumnName, C.ParentPathDesignator, "", ByValueOrItemId.ByValue, true);
                                break;
                            case DataTableColumnType.Parent:
                                importMapping = new ImportMapping(sourceColumnName, C.ParentDesignator, "", ByValueOrItemId.ByValue, true);
                                break;
                            case DataTableColumnType.ParentId:
                                importMapping = new ImportMapping(sourceColumnName, C.ParentIdDesignator, "", ByValueOrItemId.ByValue, true);
                                break;
                            case DataTableColumnType.Feature:
                                // This is false only when the header has both an id designator and
                                // a language. For example, an id designator without a language
                                // gives true, and both together give false.
                                bool useInternalColumnIdentifier = !featureNameAndLanguage.HasIdDesignator || !featureNameAndLanguage.HasLanguage;
                                importMapping = new ImportMapping(sourceColumnName, featureNameAndLanguage.Name, 
                                    featureNameAndLanguage.Language, 
                                    ByValueOrItemId.ByValue, useInternalColumnIdentifier);
                                break;
                            case DataTableColumnType.Comment:
                                // Comment columns use the name and language split from the header
                                // itself, not the feature lookup. The comment kind is not passed
                                // on.
                                importMapping = new ImportMapping(sourceColumnName, name, language, ByValueOrItemId.ByValue, false);
                                break;
                            default:
                                // Any enum value this switch does not handle throws here rather
                                // than leaving the mapping unassigned.
                                throw new Exception(string.Format("Unknown {0} '{1}'", nameof(DataTableColumnType), dataTableColumnType));
                        }
                    }
                    else
                    {
                        // Unrecognized headers still get a mapping, so there is one entry per
                        // column, and the split language is kept.
                        importMapping = new ImportMapping(sourceColumnName, ImporterStandardItemsConstants.NotRecognized, language, ByValueOrItemId.ByValue, false);
                    }
                    importMappings.Add(importMapping);
                }
            }
            return importMappings;
        }
    }
}
