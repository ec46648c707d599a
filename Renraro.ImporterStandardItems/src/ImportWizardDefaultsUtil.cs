/*
 * Works out the initial settings and choices for the standard-items import wizard from an Excel
 * worksheet. GetImportWizardDefaults resolves the header and first data rows, builds the default
 * column mappings, and takes every mapped header as a key column candidate. The first candidate
 * becomes the default key. Validation and unknown-value defaults depend on whether the caller may
 * import without validation. GetOptionsForSetting lists the values of one of a fixed set of
 * setting enums and drops some of them according to that same access level.
 */
using System;
using System.IO;
using NativeExcel;
using Renraro.IO;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterStandardItems;
using Lorviro.Dal;
using Renraro.Model;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Lorviro;

namespace Renraro.ImporterStandardItems
{
    public static class ImportWizardDefaultsUtil
    {
		public static void GetImportWizardDefaults(string baseFeatureName, Stream excelStream,
			ICFeatures featureCache, Access canImportDataWithoutValidation,
			int? headerRow, int? firstDataRow,
			out List<KeyColumnName> keyColumnNames, out IImportStandardItemsSettings defaultImportSettings)
		{
			// The stream overload only opens the worksheet and delegates, so both overloads
			// produce the same defaults.
			IWorksheet worksheet = PExcelFactory.GetWorksheet(excelStream);
			GetImportWizardDefaults(baseFeatureName, worksheet, featureCache, canImportDataWithoutValidation, headerRow, firstDataRow, out keyColumnNames, out defaultImportSettings);
		}

        public static void GetImportWizardDefaults(string baseFeatureName, IWorksheet worksheet,
			ICFeatures featureCache, Access canImportDataWithoutValidation,
			int? headerRow, int? firstDataRow,
            out List<KeyColumnName> keyColumnNames, out IImportStandardItemsSettings defaultImportSettings)
        {
			// Explicit rows are used only when both are supplied; if either is null, both come
			// from the suggestion and the supplied one is discarded.
			resolveHeaderAndFirstDataRows(worksheet, featureCache, headerRow, firstDataRow, out var resolvedHeaderRow, out var resolvedFirstDataRow);

            var defaultImportMapper = ImportMappingsDefaultUtil.GetDefaultImportMappings(worksheet, baseFeatureName, resolvedHeaderRow, featureCache);
			// Candidates keep the column order of the mappings, so the default key is the leftmost
			// column with a non-empty header.
			keyColumnNames = getKeyColumnNameCandidates(defaultImportMapper);
            // Null when the sheet yields no candidate columns.
            var defaultKeyColumnName = keyColumnNames.FirstOrDefault();
            // With Access.None the defaults are the strict options, ShouldBeValid and
            // ShouldBeKnown. With any other access they are Import and CreateNew. New items
            // default to Update either way.
            var defaultValidationViolationHandling = canImportDataWithoutValidation == Access.None ? ValidationViolationHandling.ShouldBeValid : ValidationViolationHandling.Import;
            var defaultUnknownSelectableValueHandling = canImportDataWithoutValidation == Access.None ? UnknownSelectableValueHandling.ShouldBeKnown : UnknownSelectableValueHandling.CreateNew;
            var defaultNewItemHandling = NewItemHandling.Update;
			// All settings not derived above are passed as null.
			defaultImportSettings = new ImportStandardItemsSettings(baseFeatureName, defaultKeyColumnName, resolvedHeaderRow, resolvedFirstDataRow,
				defaultImportMapper, null, defaultNewItemHandling, null, null, 
				defaultUnknownSelectableValueHandling, null, defaultValidationViolationHandling, null, null, null, null, null, null,
				null);
        }

        public static List<T> GetOptionsForSetting<T>(Access canImportDataWithoutValidation)
		{
			// Rejects any T outside the supported list with an ArgumentException before any enum
			// value is read.
			throwIfTNotSupportedEnum<T>();
			
			// Values come in the order Enum.GetValues returns them, sorted by their underlying
			// value.
			var res = Enum.GetValues(typeof(T)).Cast<T>().ToList();

		    // Options are removed only when access is not None; with Access.None every value of
		    // the enum is returned.
		    if (canImportDataWithoutValidation != Access.None)
            {
                if (typeof(T) == typeof(ValidationViolationHandling))
                {
                    // The double cast through object is needed because T is a type parameter that
                    // the compiler cannot convert directly from a concrete enum.
                    res.Remove((T)(object)ValidationViolationHandling.ShouldBeValid);
                }

                if (typeof(T) == typeof(UnknownSelectableValueHandling))
                {
                    res.Remove((T)(object)UnknownSelectableValueHandling.ShouldBeKnown);
                }
            }

			return res;
        }

        private static void throwIfTNotSupportedEnum<T>()
        {
			// Only these setting enums may be listed; adding a new setting type to the wizard
			// requires adding it here.
			Type[] supportedTypes = { 
	            typeof(ValidationViolationHandling),
	            typeof(NewItemHandling),
	            typeof(EmptyCellHandling),
	            typeof(UnknownSelectableValueHandling),
	            typeof(AmbiguousSelectableValueHandling),
	            typeof(MultiValueHandling),
	            typeof(BinaryCantRetrieveHandling),
	            typeof(AlreadyExistingBinariesHandling),
				typeof(EmptyDataTableHandling),
				typeof(OperatingMode), 
				typeof(ReadExistingSelectableValuesHandling),
				typeof(ClientNumberFormat)
			};

			if (supportedTypes.Contains(typeof(T)) == false)
            {
				throw new ArgumentException("Type '" + typeof(T).Name + "' is not an allowed enum type for GetOptionsForSetting", nameof(T));
            }
        }


		private static void resolveHeaderAndFirstDataRows(IWorksheet worksheet, ICFeatures featureCache, int? headerRow, int? firstDataRow,
			out int? resolvedHeaderRow, out int? resolvedFirstDataRow)
		{
			if (headerRow != null && firstDataRow != null)
			{
				resolvedHeaderRow = headerRow.Value;
				resolvedFirstDataRow = firstDataRow.Value;
				return;
			}

			// The suggestion fills both out values from the worksheet contents and the feature
			// cache.
			ExcelSuggestRowsUtil.GetSuggestedHeaderAndFirstDataRows(worksheet, featureCache, out resolvedHeaderRow, out resolvedFirstDataRow);
		}

		public static List<KeyColumnName> GetKeyColumnNameCandidates(ICFeatures features, ICFeature baseCFeature, DataTable dataTable)
		{
			// Builds the mappings from the table's column names against the base feature's name,
			// then applies the same candidate rule as the wizard defaults.
			var importMappings = ImportMappingsDefaultUtil.GetDefaultImportMappings(dataTable, baseCFeature.Name, features);
			return getKeyColumnNameCandidates(importMappings);
 		}

        private static List<KeyColumnName> getKeyColumnNameCandidates(ImportMappings importMappings)
        {
            // A mapping with a null or empty ExcelHeader is skipped, and each remaining header
            // becomes one KeyColumnName.
            return importMappings.Where(kim => !string.IsNullOrEmpty(kim.ExcelHeader)).Select(kim => new KeyColumnName(kim.ExcelHeader)).ToList();
		}
    }
}
