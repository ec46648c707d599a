/*
 * Merges a saved import mapping set into the mappings for the current data, and merges its
 * settings the same way. ApplyImportMappingSet_Mappings first requires both sides to resolve to
 * the same base feature and indexes current and loaded mappings by Excel header, ignoring case. It
 * then walks the data's column names, so the result follows column order, and for each column
 * prefers the loaded mapping over the current one. Loaded mappings whose header is not among the
 * columns become warnings. cleanMappingsForFeatureIssuesAndWarn then checks each kept mapping
 * against the feature cache, repairing or flagging it. ApplyImportMappingSet_Settings overrides
 * the current settings field by field with whatever the loaded set supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.ImporterCommon;
using Renraro.Model;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Lorviro.Dal;

namespace Renraro.ImporterStandardItems {
	public static class ImportMappingsApplyUtil {
		/// <summary>
		/// Only used to pick the duplicate-header message in throwIfExcelHeaderAlreadyAdded.
		/// </summary>
		enum MappingsKind {
			Current, Applied
		}

		public static ImportMappings ApplyImportMappingSet_Mappings(string baseFeature, IEnumerable<string> columnNames, ImportMappings currentImportMappings, ImportMappingSet importMappingSetToApply, ICFeatures featureCache, out List<ApplyImportMappingWarning> warnings) {
			throwIfBaseFeaturesDoNotMatch(baseFeature, importMappingSetToApply, featureCache);

			warnings = new List<ApplyImportMappingWarning>();

			// Both dictionaries ignore case, so a loaded header "Name" matches a column "NAME". A
			// header that appears twice in either input throws here, before any merging.
			var currentMappingsDict = getDictionary(currentImportMappings, MappingsKind.Current);
			var mappingsToApplyDict = getDictionary(importMappingSetToApply.Mappings, MappingsKind.Applied);

			var result = new ImportMappings();
			foreach (string columnName in columnNames) {
				// Example: columns "A","b", loaded headers "B","C", current headers "A","B". A
				// comes from the current set, b from the loaded "B", and "C" is left over and
				// warned about below.
				if (mappingsToApplyDict.TryGetValue(columnName, out ImportMapping mappingFromLoadedSet)) {
					result.Add(mappingFromLoadedSet);
					// Removing the used entry leaves only unmatched loaded mappings for the
					// warning step. It also means a column name repeated in columnNames gets the
					// loaded mapping only once and falls back to the current one after that.
					mappingsToApplyDict.Remove(columnName);
				}
				else if (currentMappingsDict.TryGetValue(columnName, out var currentMapping)) {
					result.Add(currentMapping);
				}
				else {
					// Every column must be covered by one of the two sets; otherwise the whole
					// apply fails rather than leaving a column unmapped.
					throw new PApplyMappingExcelCaptionNotFoundInMappings($"Excel Caption '{columnName}' cannot be found in neiter loaded nor current mappings!", columnName);
				}
			}

			warnings.AddRange(mappingsToApplyDict.Select(kvp => new ApplyImportMappingWarning(ApplyImportMappingWarningKind.ExcelCaptionNotFoundInData, $"Excel Caption '{kvp.Key}' in loaded mapping was not found in data", kvp.Value)));

			// Cleaning runs on the merged list, so current mappings are checked as well as loaded
			// ones.
			var resultCleaned = cleanMappingsForFeatureIssuesAndWarn(result, featureCache, out var mappingForFeatureWarnings);
			warnings.AddRange(mappingForFeatureWarnings);

			return resultCleaned;
		}

		static void throwIfBaseFeaturesDoNotMatch(string baseFeature, ImportMappingSet importMappingSetToApply, ICFeatures featureCache) {
			// Both sides go through GetCFeatureByNameOrId and are compared by ID, so a name on one
			// side and the ID on the other still match.
			var baseCFeature = featureCache.GetCFeatureByNameOrId(baseFeature);
			if (baseCFeature == null) {
				throw new PApplyMappingBaseFeatureDoesNotExist($"Base Feature '{baseFeature}' being imported to cannot be found", baseFeature);
			}

			var baseCFeatureForLoadedImportMapping = featureCache.GetCFeatureByNameOrId(importMappingSetToApply.BaseFeature);
			if (baseCFeatureForLoadedImportMapping == null) {
				throw new PApplyMappingBaseFeatureDoesNotExist($"Base Feature in loaded Import Mapping '{importMappingSetToApply.BaseFeature}' cannot be found", importMappingSetToApply.BaseFeature);
			}

			if (baseCFeature.ID != baseCFeatureForLoadedImportMapping.ID) {
				throw new PApplyMappingBaseFeaturesDoNotMatch($"Import Mappings cannot be applied, since they are made for base feature '{baseCFeatureForLoadedImportMapping.Name}' and we are importing to '{baseCFeature.Name}'", baseCFeature.Name, baseCFeatureForLoadedImportMapping.Name);
			}
		}

		static ImportMappings cleanMappingsForFeatureIssuesAndWarn(ImportMappings appliedMappings, ICFeatures featureCache, out List<ApplyImportMappingWarning> warnings) {
			var result = new ImportMappings();
			warnings = new List<ApplyImportMappingWarning>();

			// The output keeps input order and count. Problem mappings are either replaced by
			// clones with import or language cleared, or kept as they are with a warning.
			foreach (var loopedMapping in appliedMappings) {
				ApplyImportMappingWarningKind warningKind = checkMappingForFeatureProblems(loopedMapping, featureCache, out var feature);

				switch (warningKind) {
					case ApplyImportMappingWarningKind.None:
						// no problems, we can just add the original mapping to result
						result.Add(loopedMapping);
						break;
					case ApplyImportMappingWarningKind.FeatureNotFound:
						// loaded mapping refers to a feature in PIM that does not exist - we clear import and add mapping to result
						warnings.Add(new ApplyImportMappingWarning(warningKind, $"The mapping '{loopedMapping.ExcelHeader}' maps to feature {loopedMapping.FeatureNameOrId} which does not exist in Renraro. Import checkmark is cleared.", loopedMapping));
						result.Add(loopedMapping.CloneClearingDoImport());
						break;
					// feature is non-null for this case and the next, because
					// checkMappingForFeatureProblems returns these kinds only after it has found
					// the feature.
					case ApplyImportMappingWarningKind.MappingMissesLanguage:
						// loaded mapping is for a localizable feature, but the mapping has no language specified => just add the mapping as-is to result, user must further specify mappings with language
						warnings.Add(new ApplyImportMappingWarning(warningKind, $"The mapping '{loopedMapping.ExcelHeader}' maps to feature {feature.Name} which is localizable. The loaded mapping, however, does not supply a language. Please make sure to do that.", loopedMapping));
						result.Add(loopedMapping);
						break;
					case ApplyImportMappingWarningKind.MappingHasUnwantedLanguage:
						// loaded mapping is for a non-localizable feature, but the mapping has a language specified => we clear language and add mapping to result clearly stating warning
						warnings.Add(new ApplyImportMappingWarning(warningKind, $"The mapping '{loopedMapping.ExcelHeader}' maps to feature {feature.Name} which is not localizable. The loaded mapping, however, supplies the language '{loopedMapping.Language}'. Language is removed.", loopedMapping));
						result.Add(loopedMapping.CloneClearingLanguage());
						break;
					default:
						throw new Exception($"Unknown {nameof(ApplyImportMappingWarningKind)} '{warningKind}'");
				}
			}

			return result;
		}

		static ApplyImportMappingWarningKind checkMappingForFeatureProblems(ImportMapping mapping, ICFeatures featureCache, out ICFeature feature) {
			// don't do anything for don't doImport-mappings or import designators
			if (!mapping.DoImport || CommonImportExportConstants.IsAnyImportDesignator(mapping.FeatureNameOrId)) {
				feature = null;
				return ApplyImportMappingWarningKind.None;
			}

			feature = featureCache.GetCFeatureByNameOrId(mapping.FeatureNameOrId);

			if (feature == null)
				return ApplyImportMappingWarningKind.FeatureNotFound;

			if (feature.LocalizableValues && !mapping.HasLanguage) {
				// loaded mapping is for a localizable feature, but the mapping has no language specified => just add the mapping as-is to result, user must further specify mappings with language
				return ApplyImportMappingWarningKind.MappingMissesLanguage;
			}
			else if (!feature.LocalizableValues && mapping.HasLanguage) {
				// loaded mapping is for a non-localizable feature, but the mapping has a language specified => we clear language and add mapping to result clearly stating warning
				return ApplyImportMappingWarningKind.MappingHasUnwantedLanguage;
			}

			return ApplyImportMappingWarningKind.None;
		}

		static Dictionary<string, ImportMapping> getDictionary(IEnumerable<ImportMapping> mappings, MappingsKind mappingsKind) {
			var result = new Dictionary<string, ImportMapping>(StringComparer.OrdinalIgnoreCase);
			foreach (var mapping in mappings) {
				// A null header would make the dictionary lookup throw ArgumentNullException.
				string header = mapping.ExcelHeader;
				throwIfExcelHeaderAlreadyAdded(mappingsKind, result, header);
				result.Add(header, mapping);
			}
			return result;
		}

		static void throwIfExcelHeaderAlreadyAdded(MappingsKind mappingsKind, Dictionary<string, ImportMapping> result, string excelheader) {
			if (result.ContainsKey(excelheader)) {
				if (mappingsKind == MappingsKind.Current)
					throw new Exception($"Excel Caption '{excelheader}' is found at least twice in supplied current mappings");
				else
					throw new Exception($"Excel Caption '{excelheader}' is found at least twice in supplied applied mappings");
			}
		}

		public static ImportMappingSetSettings ApplyImportMappingSet_Settings(ImportMappingSetSettings currentImportMappingSetSettings, ImportMappingSet importMappingSetToApply) {
			ImportMappingSetSettings result;

			var loadedSettings = importMappingSetToApply.Settings;
			// With no loaded settings, the current settings object itself is returned, not a copy.
			if ( loadedSettings != null ) {
				// For the key column, an empty string counts as missing, just like null.
				string keyCol = !string.IsNullOrEmpty(loadedSettings.KeyColumnName) ? loadedSettings.KeyColumnName : currentImportMappingSetSettings.KeyColumnName;
				// Each remaining setting takes the loaded value when it is set and the current one
				// otherwise; for example, a null loaded DateFormat keeps the current DateFormat.
				ValidationViolationHandling? validHandling = loadedSettings.ValidationViolationHandling ?? currentImportMappingSetSettings.ValidationViolationHandling;
				UnknownSelectableValueHandling? unknSelValueHandl = loadedSettings.UnknownSelectableValueHandling ?? currentImportMappingSetSettings.UnknownSelectableValueHandling;
				MultiValueHandling? multiValueHandling = loadedSettings.MultiValueHandling ?? currentImportMappingSetSettings.MultiValueHandling;
				EmptyCellHandling? emptyCellHandling = loadedSettings.EmptyCellHandling ?? currentImportMappingSetSettings.EmptyCellHandling;
				NewItemHandling? newItemHandling = loadedSettings.NewItemHandling ?? currentImportMappingSetSettings.NewItemHandling;
				ImportDateFormat? dateFormat = loadedSettings.DateFormat ?? currentImportMappingSetSettings.DateFormat;
				NumberFormatParams numFormat = loadedSettings.NumberFormat ?? currentImportMappingSetSettings.NumberFormat;

				result = new ImportMappingSetSettings(keyCol, validHandling, unknSelValueHandl,  multiValueHandling,  emptyCellHandling, newItemHandling, dateFormat, numFormat);
			} else {
				result = currentImportMappingSetSettings;
			}

			return result;
		}
	}
}
