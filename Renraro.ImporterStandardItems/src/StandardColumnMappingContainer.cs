/*
 * Builds and checks the column mappings for a standard import of a DataTable, either by parsing
 * each column header or by converting supplied import mappings. The constructor chooses one of
 * these two paths, then buildInternalStructures checks each mapping against the feature cache and
 * the base feature. It then fills a list of names, a case-insensitive name lookup, a lookup keyed
 * by feature, language and id-designator, and a list of the columns that target the base feature.
 * It also records the first feature column that can serve as a key. After construction, callers
 * query these lookups, and ValidateBaseFeatureColumnsWhenKeyIsKnown can be called once a key
 * column is known. Errors are thrown as import exceptions that carry 1-based column or mapping
 * numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Lorviro.Dal;

namespace Renraro.ImporterStandardItems;

/// <summary>
/// Enumeration and the type queries read the name lookup, so they only see mappings that have a
/// non-empty column name.
/// </summary>
public class StandardColumnMappingContainer : IEnumerable<ColumnMapping>, ICommonColumnMappingContainer
{
	/// <summary>
	/// Holds one entry per accepted mapping, in processing order, including empty names. This keeps
	/// its count equal to the number of mappings.
	/// </summary>
	private readonly List<string> _columnNameList;
	/// <summary>
	/// Case-insensitive, so the headers "Name" and "NAME" collide. Only mappings with a non-empty
	/// name are stored here.
	/// </summary>
	private readonly Dictionary<string, ColumnMapping> _columnNameDictionary;
	/// <summary>
	/// Holds only mappings that carry a FeatureNameLanguageExt, which means feature columns,
	/// including base-feature designator columns.
	/// </summary>
	private readonly Dictionary<FeatureNameLanguageExt, ColumnMapping> _featureNameLanguageExtDictionary;
	/// <summary>
	/// Filled in addToInternalDataStructures with every mapping whose feature resolves to the same
	/// ID as the base feature.
	/// </summary>
	private readonly List<ColumnMapping> _columnMappingsToBaseFeature;

	private readonly ICFeatures _featureCache;
	private readonly Invoker _invoker;
	private readonly ICFeature _baseCFeature;
	private readonly ICFeature _stageCFeature;

	/// <summary>
	/// Set at the end of buildInternalStructures. It stays null when no feature column passes
	/// KeySupportedUtil.CanFeatureBeUsedAsKeyFeature.
	/// </summary>
	public FeatureNameLanguageExt? FirstFeatureNameLanguageExtInDataTable { get; private set; }

	/// <summary>
	/// True when no import mappings were given, so the mappings were derived from the DataTable
	/// headers.
	/// </summary>
	public bool MappingsAutoCreated { get; private set; }

	public StandardColumnMappingContainer(DataTable dataTable, ImportMappings? mappings, ICFeature baseCFeature
		, Invoker invoker, ICFeatures featureCache)
	{
		_featureCache = featureCache;
		_baseCFeature = baseCFeature;
		// A StageType of zero or less means the base feature is not staged. In that case no stage
		// feature is looked up, and null is passed on to header parsing and kind resolution.
		_stageCFeature = baseCFeature.StageType > 0 ? _featureCache.GetByID(baseCFeature.StageType) : null;
		_invoker = invoker;
		_columnNameList = [];
		_columnNameDictionary = new(StringComparer.OrdinalIgnoreCase);
		_featureNameLanguageExtDictionary = new(new FeatureNameLanguageExtEqualityComparer());
		_columnMappingsToBaseFeature = [];

		// A null mapping set and an empty mapping set are treated the same way: both fall back to
		// parsing the headers.
		MappingsAutoCreated = mappings == null || mappings.Count == 0;
		var columnmappings = MappingsAutoCreated ? autoCreateColumnMappingsFromExcel(dataTable) : createColumnMappingsFromImportMappings(dataTable, mappings);
		// Validation and lookup filling happen together, so a constructed container has passed
		// every check in buildInternalStructures.
		buildInternalStructures(columnmappings);
	}

	/// <summary>
	/// If any base-feature column uses the id-designator, the first such column must be the chosen
	/// key column. Example: the base feature with ".id" sits at column index 2 and the key is at
	/// index 0. The method throws, naming the list entry at index 0 and reporting column number 3.
	/// </summary>
	public void ValidateBaseFeatureColumnsWhenKeyIsKnown(KeyInfo keyInfo)
	{
		var firstColumnMappingForBaseFeatureWithIdDesignator = _columnMappingsToBaseFeature.FirstOrDefault(cm => cm.FeatureNameLanguageExt.HasIdDesignator);
		if (firstColumnMappingForBaseFeatureWithIdDesignator != null)
		{
			// Verify that keyinfo cotains column information that contains the column mapping containing the base feature ID
			var columnIndexOfFirstColumnMappingForBaseFeatureWithIdDesignator = firstColumnMappingForBaseFeatureWithIdDesignator.ColumnIndex.Value;
			if (keyInfo.ColumnIndex != columnIndexOfFirstColumnMappingForBaseFeatureWithIdDesignator)
			{
				var columnNameUsedForKey = _columnNameList[keyInfo.ColumnIndex];
				throw new PImportWhenImportingToBaseFeatureByItsIdItMustBeKey("When specifying the base value including the Id-designator, that column must be used as key column. "
					+ "Key column used instead was " + columnNameUsedForKey + ". ", columnIndexOfFirstColumnMappingForBaseFeatureWithIdDesignator + 1);
			}
		}
	}
	#region Utility methods
	/// <summary>
	/// Walks the DataTable columns in order with a 0-based index, and every parsed header becomes a
	/// mapping. Any header that can't be parsed stops the whole import. The specific designator
	/// misuses are tested first so that the error names the actual mistake.
	/// </summary>
	private List<ColumnMapping> autoCreateColumnMappingsFromExcel(DataTable dataTable)
	{
		var columnMappings = new List<ColumnMapping>();
		int columnIndex = 0;
		foreach (var columnName in dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName))
		{
			// Fill out container with column mappings
			var dataTableColumnMaybe = StandardColumnNameUtil.GetColumnTypeFromColumnName(_featureCache, columnName, _baseCFeature, _stageCFeature, out var featureNameLanguageExt);

			if (!dataTableColumnMaybe.HasValue)
			{
				// Column name could not be parsed to a feature. Perhaps it is a designator in the wrong way
				if (CommonImportExportUtil.IsAnyCombinedParentDesignatorWithPostFix(columnName, out var designator))
				{
					throw new PImportNotAllowedToAddLanguageOrIdDesignatorToParentPathOrId($"'{designator}' may not be postfixed with language or Id-designator", columnIndex + 1);
				}
				else if (CommonImportExportUtil.IsStageFeatureDesignatorWithSomePostfix(columnName))
				{
					throw new PImportOnlyAllowedToPostFixStageDesignatorWithId($"'{CommonImportExportConstants.StageFeatureDesignator}' may only be postfixed with id-designator", columnIndex + 1);
				}
				else if (ColumnNameUtil.IsCleanStageFeatureDesignator(columnName))
				{
					throw new PImportBaseFeatureMustBeStagedInOrderToUseStageDesignator($"'{CommonImportExportConstants.StageFeatureDesignator}' may only be used when importing to a staged base-feature. "
						+ $"{_baseCFeature.Name} is not staged", columnIndex + 1);
				}

				// Unknown Column, Can't Parse Header
				throw new PImportColumnCouldNotBeRecognized($"Column header '{columnName}' could not be recognized as a feature or any of the following designators: {String.Join(", ", CommonImportExportConstants.AllImportDesignators)}."
										, columnIndex + 1);
			}

			// Known Column Type
			var dataTableColumn = dataTableColumnMaybe.Value;
			// Auto-created mappings get no mapping index, only the column position.
			var columnMapping = new ColumnMapping(columnName, dataTableColumn, columnIndex, null, featureNameLanguageExt);
			columnMappings.Add(columnMapping);
			// Because any unparsed header throws, the index here always matches the DataTable
			// column position.
			columnIndex++;
		}
		return columnMappings;
	}

	/// <summary>
	/// The number of mappings must equal the number of columns exactly, and at least
	/// MinImportColumns mappings must have DoImport set. Each mapping is then converted in order
	/// with a 0-based mapping index.
	/// </summary>
	private List<ColumnMapping> createColumnMappingsFromImportMappings(DataTable dataTable, ImportMappings importMappings)
	{
		// Validate mappings vs data
		if (dataTable.Columns.Count != importMappings.Count)
		{
			throw new PImportMappingCountDoesNotMatchColumnCount($"Number of mappings does not match number of columns. There are {importMappings.Count} mappings and {dataTable.Columns.Count} columns."
				, importMappings.Count, dataTable.Columns.Count);
		}
		if (importMappings.Count(cm => cm.DoImport) < StandardImportConstants.MinImportColumns)
		{
			throw new PImportStdTooFewColumnsToImport($"There must be at least {StandardImportConstants.MinImportColumns} mappings with 'Import' checked");
		}

		var mappingIndex = 0;
		var columnMappings = new List<ColumnMapping>();
		foreach (var importMapping in importMappings)
		{
			var columnMapping = validateAndConvertImportMapping(importMapping, dataTable, mappingIndex);
			columnMappings.Add(columnMapping);
			mappingIndex++;
		}
		return columnMappings;
	}

	/// <summary>
	/// A mapping with DoImport cleared becomes a Comment column, and its feature name is not
	/// checked. An imported mapping needs a header and a feature name, and must not combine a
	/// language with by-item-id before its type is resolved.
	/// </summary>
	private ColumnMapping validateAndConvertImportMapping(ImportMapping importMapping, DataTable dataTable, int mappingIndex)
	{	
		DataTableColumnType? columnType;
		FeatureNameLanguageExt? featureNameLanguageExt = null;
		if (importMapping.DoImport)
		{
			if (string.IsNullOrEmpty(importMapping.ExcelHeader))
			{
				throw new PImportMappingExcelHeaderMayNotBeEmpty($"Excel-header may not be empty in mapping. It was for mapping {mappingIndex + 1}", mappingIndex + 1);
			}
			if (string.IsNullOrEmpty(importMapping.FeatureNameOrId))
			{
				throw new PImportMappingFeatureNameMayNotBeEmpty("Feature Name may not be empty in mapping. It was for mapping " + importMapping.ToDisplay(mappingIndex + 1), mappingIndex + 1);
			}
			if (importMapping.HasLanguage && importMapping.IsByItemId)
			{
				throw new PImportMappingLanguageAndByIdCannotBeCombined($"Mapping {importMapping.ToDisplay(mappingIndex + 1)} is marked '{ByValueOrItemId.ItemId}' "
					+ $"and at the same time holds a language ({importMapping.Language}). These cannot be combined", mappingIndex + 1);
			}

			// A null result means the feature name matched neither a designator nor a known
			// feature.
			columnType = getColumnTypeFromImportMapping(importMapping, out featureNameLanguageExt);
			if (columnType == null)
			{
				throw new PImportMappingFeatureNameCouldNotBeRecognized($"Column header '{importMapping.FeatureNameOrId}' in mapping {mappingIndex + 1} could not be recognized as a feature or any of the following "
									+ $"{String.Join(", ", CommonImportExportConstants.AllImportDesignators)}.", mappingIndex + 1);
			}
		}
		else
		{
			columnType = DataTableColumnType.Comment;
		}

		// IndexOf returns -1 for a header that is absent from the table. An empty header is mapped
		// to -1 directly. Both cases become a null index on the next line.
		int? columnIndex = !string.IsNullOrEmpty(importMapping.ExcelHeader) ? dataTable.Columns.IndexOf(importMapping.ExcelHeader) : -1;
		if (columnIndex == -1) columnIndex = null;
		// Only Comment mappings may lack a column. For example, an unchecked mapping with the
		// header "Notes" that is absent from the table is accepted with a null index.
		if (columnIndex == null && columnType != DataTableColumnType.Comment)
		{
			throw new PImportMappingExcelHeaderDoesNotExistInDataTable("Excel header '" + importMapping.ExcelHeader + "' does not exist in supplied Excel-spreadsheet or DataTable."
				, mappingIndex + 1);
		}
		var columnMapping = new ColumnMapping(importMapping.ExcelHeader, columnType.Value, columnIndex, mappingIndex, featureNameLanguageExt);
		return columnMapping;
	}

	/// <summary>
	/// Validates each mapping in order and adds it to the lookups right after its checks pass. A
	/// duplicate found later can therefore report the column number of the first occurrence.
	/// </summary>
	private void buildInternalStructures(List<ColumnMapping> columnmappings)
	{
		// Counts every non-comment mapping. For header-parsed mappings this is the only
		// minimum-column check.
		if (columnmappings.Count(cm => !cm.IsComment) < StandardImportConstants.MinImportColumns)
		{
			throw new PImportStdTooFewColumnsToImport($"There must be at least {StandardImportConstants.MinImportColumns} commented-in column containing the Key-feature in imported file.");
		}

		FirstFeatureNameLanguageExtInDataTable = null;

		// Maps each feature/language combination to the column where it first appeared, so a
		// duplicate error can report both column numbers. featureNames keeps the first column for
		// each feature name.
		var finalColumnNameLanguageExts = new Dictionary<FeatureNameLanguage, int>(new FeatureNameLanguageEqualityComparer());
		var featureNames = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		// DataColumns
		foreach (var columnMapping in columnmappings)
		{
			// A missing index becomes -1. Only comment mappings can reach this point without an
			// index.
			int columnIndex = columnMapping.ColumnIndex.HasValue ? columnMapping.ColumnIndex.Value : -1;
			var columnType = columnMapping.ColumnType;
			var featureNameLanguageExt = columnMapping.FeatureNameLanguageExt;

			// Validate that columnheaders are not empty
			if (columnType != DataTableColumnType.Comment && String.IsNullOrEmpty(columnMapping.ColumnName))
			{
				throw new PCommonColumnHeaderMayNotBeEmpty($"Column header may not be empty.", columnIndex + 1);
			}

			// The designator column types need no extra checks here and go straight to the
			// lookups.
			switch (columnType)
			{
				case DataTableColumnType.Comment:
				case DataTableColumnType.ParentPath:
				case DataTableColumnType.Parent:
				case DataTableColumnType.ParentId:
				case DataTableColumnType.ToParentPath:
					break;
				case DataTableColumnType.Feature:
					var featureToImport = _featureCache.GetCFeatureByNameOrId(featureNameLanguageExt.Name);
					var language = featureNameLanguageExt.Language;
					// The id-designator is only accepted on selectable (SelectValues) features.
					if (featureNameLanguageExt.HasIdDesignator && !featureToImport.SelectValues)
					{
						throw new PImportNotAllowedToUseIdDesignatorForImportingExplicitFeatures($"It is not allowed to use .id (the Id-designator) when importing data to explicit features as it has been done on {columnMapping}.", columnIndex + 1);
					}
					if (featureNameLanguageExt.HasLanguage && featureNameLanguageExt.HasIdDesignator)
					{
						throw new PImportNotAllowedToSpecifyBothLanguageAndId($"It is not allowed to specify both a language and the ID-designator on a feature-column as it has been done on {columnMapping}.", columnIndex + 1);
					}
					DataTypeSupportedUtil.ThrowIfDataTypeNotSupported(ImporterKind.Standard, featureToImport, columnIndex);
					if (featureToImport.IsRemote)
					{
						throw new PImportCantImportValuesToRemoteFeatures("Feature '" + featureToImport.Name + "' is a remote feature, and can therefore not be imported to", columnIndex + 1);
					}
					// A read-only feature can only be imported to when the invoker flags include
					// ActionRuleOrTaskAction.
					if (featureToImport.ReadOnly && !_invoker.HasFlag(Invoker.ActionRuleOrTaskAction))
					{
						throw new PImportCantImportValuesToReadOnlyFeaturesUnlessRunFromAction("Feature '" + featureToImport.Name + "' is marked as Read Only, and can therefore not be imported to "
							+ "unless importer runs from an action", columnIndex + 1);
					}

					// Binary features are rejected if they identity-inherit the base feature, or
					// if they are selectable and allow hierarchy.
					if (featureToImport.IsBinary())
					{
						if (FeatureUtil.IsFeatureIdentityInheritingFromBase(featureToImport, _baseCFeature))
						{
							throw new PImportCantImportToBinaryFeaturesThatIdentityInheritBaseFeature("Importer can't import to '" + featureToImport.Name + "', since it is a binary feature that is identity-inheriting the base-feature '" + _baseCFeature.Name + "'", columnIndex + 1);
						}
						if (featureToImport.SelectValues && featureToImport.AllowHierarchy)
						{
							throw new PImportCantImportToBinaryFeaturesThatAllowsHierarchy("Importer can't import to '" + featureToImport.Name + "', since it is a binary feature that allows hierarchy", columnIndex + 1);
						}
					}

					// Verify language and LocalizableValues combination
					if (!featureToImport.LocalizableValues)
					{
						if (!String.IsNullOrEmpty(language))
						{
							throw new PImportLanguageSpecifiedForNonLocalizableFeature("Since feature '" + featureToImport.Name + "' is not localizable, you cannot specify a language for its imported values",
								columnIndex + 1);
						}
					}
					else
					{
						// Must Be Localizable
						if (String.IsNullOrEmpty(language) && !featureNameLanguageExt.HasIdDesignator)
						{
							throw new PImportNoLanguageSpecifiedForLocalizableFeature("Since feature '" + featureToImport.Name + "' is localizable, it is necessary to specify a language for its imported values",
								columnIndex + 1);
						}
						else if (featureToImport.SelectValues && !featureNameLanguageExt.IsBaseFeature && featureNames.ContainsKey(featureToImport.Name))
						{
							throw new PImportSelectableFeatureCanOnlyBeSpecifiedByASingleColumn("Since feature '" + featureToImport.Name + "' is selectable, it may only be specified for a single column",
								featureNames[featureToImport.Name] + 1, columnIndex + 1);
						}
					}

					// Verify Unique
					if (!(featureToImport.ID == _baseCFeature.ID && featureNameLanguageExt.HasIdDesignator))
					{
						// Verify that combinations of feature names and language or .id-designator only is being used once
						if (finalColumnNameLanguageExts.ContainsKey(featureNameLanguageExt))
						{
							throw new PImportSameCombinationOfFeatureNameLanguageMayOnlyBeUsedOnce($"Same combination of feature name and language may only be used once. " +
											$"'{featureNameLanguageExt}' is used more than once.)", finalColumnNameLanguageExts[featureNameLanguageExt] + 1, columnIndex + 1);
						}
						finalColumnNameLanguageExts.Add(featureNameLanguageExt, columnIndex);
					}
					// Only the first column for each feature name is kept, and the selectable
					// check above reports that column.
					if (!featureNames.ContainsKey(featureNameLanguageExt.Name))
					{
						featureNames.Add(featureNameLanguageExt.Name, columnIndex);
					}

					// Verify that base feature is not imported to twice with Id-designator -> not allowed because result would be ambigous
					if (featureToImport.ID == _baseCFeature.ID && featureNameLanguageExt.HasIdDesignator && _featureNameLanguageExtDictionary.ContainsKey(featureNameLanguageExt))
					{
						var firstColumnIndex = _featureNameLanguageExtDictionary[featureNameLanguageExt].ColumnIndex.Value;
						throw new PImportSameCombinationOfFeatureNameLanguageMayOnlyBeUsedOnce("Not allowed to specify base feature with Id-designator more than once", firstColumnIndex + 1, columnIndex + 1);
					}
					break;
				default:
					throw new PImportInternalColumnException($"Unknown {nameof(DataTableColumnType)} '{columnType}'", columnIndex + 1);
			}

			// Reached only after every check for this column has passed.
			addToInternalDataStructures(columnMapping, featureNameLanguageExt);
		}

		// Find first feature column that can be used as key
		var columnNameKey = _columnNameList.Where(cn => !string.IsNullOrEmpty(cn)).Select(cn => _columnNameDictionary[cn])
			.FirstOrDefault(cm => cm.ColumnType == DataTableColumnType.Feature && KeySupportedUtil.CanFeatureBeUsedAsKeyFeature(_baseCFeature, _featureCache.GetCFeatureByNameOrId(cm.FeatureNameLanguageExt.Name)));

		FirstFeatureNameLanguageExtInDataTable = columnNameKey?.FeatureNameLanguageExt;
	}

	/// <summary>
	/// Records one accepted mapping in every lookup that applies to it.
	/// </summary>
	private void addToInternalDataStructures(ColumnMapping columnMapping, FeatureNameLanguageExt? featureNameLanguageExt)
	{
		// Empty names are added too, so the list keeps one entry per mapping.
		_columnNameList.Add(columnMapping.ColumnName);
		// Add throws if two columns share a name under the case-insensitive comparer. Comment
		// columns without a header are kept only in the list.
		if (!string.IsNullOrEmpty(columnMapping.ColumnName))
		{
			_columnNameDictionary.Add(columnMapping.ColumnName, columnMapping);
		}
		if (featureNameLanguageExt != null)
		{
			// Dictionary.Add throws if an equal combination under
			// FeatureNameLanguageExtEqualityComparer is already present.
			_featureNameLanguageExtDictionary.Add(featureNameLanguageExt, columnMapping);
		
			var cFeature = _featureCache.GetCFeatureByNameOrId(featureNameLanguageExt.Name);
			// Matching is by feature ID, so both the base-feature designator and the base
			// feature's own name land in the base-feature list.
			if (cFeature.ID == _baseCFeature.ID)
			{
				_columnMappingsToBaseFeature.Add(columnMapping);
			}
		}
	}

	/// <summary>
	/// Resolves a mapping's feature name by testing the parent designators, then the base-feature
	/// designator, then a feature name or ID from the cache. The first match wins. The result uses
	/// the mapping's own Language and IsByItemId. It returns null with no FeatureNameLanguageExt
	/// when nothing matches.
	/// </summary>
	private DataTableColumnType? getColumnTypeFromImportMapping(ImportMapping importMapping, out FeatureNameLanguageExt? featureNameLanguageExt)
	{
		var featureNameOrId = importMapping.FeatureNameOrId;
		var language = importMapping.Language;
		// By-item-id mappings get the id-designator, and every other mapping gets none.
		var idDesignator = importMapping.IsByItemId ? IdDesignator.IdDesignator : IdDesignator.None;
		if (!importMapping.DoImport)
		{
			featureNameLanguageExt = null;
			return DataTableColumnType.Comment;
		}
		else if (CommonImportExportUtil.IsParentPath(featureNameOrId))
		{
			featureNameLanguageExt = null;
			return DataTableColumnType.ParentPath;
		}
		else if (CommonImportExportUtil.IsParent(featureNameOrId))
		{
			featureNameLanguageExt = null;
			return DataTableColumnType.Parent;
		}
		else if (CommonImportExportUtil.IsParentId(featureNameOrId))
		{
			featureNameLanguageExt = null;
			return DataTableColumnType.ParentId;
		}
		else if (CommonImportExportUtil.IsToParentPath(featureNameOrId))
		{
			// ToParentpath
			featureNameLanguageExt = null;
			return DataTableColumnType.ToParentPath;
		}
		else if (ColumnNameUtil.IsCleanBaseFeatureDesignator(featureNameOrId))
		{
			// The base-feature designator resolves to the base feature's name with kind
			// BaseFeature, so later lookups treat it like a named feature column.
			featureNameLanguageExt = new FeatureNameLanguageExt(_baseCFeature.Name, language, FeatureNameLanguageKind.BaseFeature, idDesignator);
			return DataTableColumnType.Feature;
		}
		else if (FeatureNameLanguageUtil.TryGetFeatureAndLanguageFromColumnName(featureNameOrId, _featureCache, out var cFeature, out var validatedLanguage, out var validatedIdDesignator))
		{
			// The kind is set from the resolved feature relative to the base and stage features.
			var kind = StandardColumnNameUtil.GetKindFromFeature(cFeature, _baseCFeature, _stageCFeature);
			featureNameLanguageExt = new FeatureNameLanguageExt(cFeature.Name, language, kind, idDesignator);
			return DataTableColumnType.Feature;
		}

		// Unknown Column, Can't Parse Header
		featureNameLanguageExt = null;
		return null;
	}
	#endregion

	#region Interface methods
	/// <summary>
	/// The lookup ignores case. A mapping without a header can never be found this way. With a
	/// non-throwing behavior, a miss returns null.
	/// </summary>
	public ColumnMapping? GetColumnMappingFromColumnName(string columnName, BehaviorIfNotFound behaviorIfNotFound = BehaviorIfNotFound.ThrowException)
	{
		_columnNameDictionary.TryGetValue(columnName, out var columnMapping);
		if (columnMapping == null && behaviorIfNotFound == BehaviorIfNotFound.ThrowException)
		{
			throw new PImportInternalException($"Could not find column named '{columnName}' in {nameof(StandardColumnMappingContainer)}.");
		}
		return columnMapping;
	}

	/// <summary>
	/// Delegates the lookup to GetColumnMappingFromFeatureNameLanguageExt and returns the mapping's
	/// column index.
	/// </summary>
	public int GetColumnIndexFromFeatureNameLanguageExt(FeatureNameLanguageExt featureNameLanguageExt, BehaviorIfNotFound behaviorIfNotFound = BehaviorIfNotFound.ThrowException)
	{
		var columnMapping = GetColumnMappingFromFeatureNameLanguageExt(featureNameLanguageExt, behaviorIfNotFound);
		var columnIndex = columnMapping.ColumnIndex.Value;
		return columnIndex;
	}

	/// <summary>
	/// Throws when the column is missing or has no FeatureNameLanguageExt, for example a Parent
	/// column, unless a non-throwing behavior is given. In that case it returns null.
	/// </summary>
	public FeatureNameLanguageExt? GetFeatureNameLanguageExtFromColumnName(string columnName, BehaviorIfNotFound behaviorIfNotFound = BehaviorIfNotFound.ThrowException)
	{
		var columnMapping = GetColumnMappingFromColumnName(columnName, behaviorIfNotFound);
		if (columnMapping?.FeatureNameLanguageExt == null && behaviorIfNotFound == BehaviorIfNotFound.ThrowException)
		{
			throw new PImportInternalException("ColumnMapping does not have a FeatureNameLanguageExt. Column name was " + columnName + ".");
		}
		var featureNameLanguageExt = columnMapping?.FeatureNameLanguageExt;
		return featureNameLanguageExt;
	}

	/// <summary>
	/// Results come from the name lookup, so mappings without a header are left out.
	/// </summary>
	public List<ColumnMapping> GetColumnMappingsFromColumnType(DataTableColumnType columnType)
	{
		var columnName = _columnNameDictionary.Values.Where(cm => cm.ColumnType == columnType).ToList();
		return columnName;
	}

	/// <summary>
	/// Same source as GetColumnMappingsFromColumnType. A mapping is included when its type is in
	/// the given list.
	/// </summary>
	public List<ColumnMapping> GetColumnMappingsFromColumnTypes(List<DataTableColumnType> columnTypes)
	{
		var columnName = _columnNameDictionary.Values.Where(cm => columnTypes.Contains(cm.ColumnType)).ToList();
		return columnName;
	}

	/// <summary>
	/// Equality follows FeatureNameLanguageExtEqualityComparer, so the key passed in only has to be
	/// equal under that comparer to the one stored.
	/// </summary>
	public ColumnMapping? GetColumnMappingFromFeatureNameLanguageExt(FeatureNameLanguageExt featureNameLanguageExt, BehaviorIfNotFound behaviorIfNotFound = BehaviorIfNotFound.ThrowException)
	{
		_featureNameLanguageExtDictionary.TryGetValue(featureNameLanguageExt, out var columnMapping);
		if (columnMapping == null && behaviorIfNotFound == BehaviorIfNotFound.ThrowException)
		{
			throw new PImportInternalException($"Could not find '{featureNameLanguageExt}' in {nameof(StandardColumnMappingContainer)}.");
		}
		return columnMapping;
	}

	/// <summary>
	/// Returns a new list of the keys, one per feature column.
	/// </summary>
	public List<FeatureNameLanguageExt> GetAllFeatureNameLanguageExts()
	{
		var featureNameLanguageExts = _featureNameLanguageExtDictionary.Keys.ToList();
		return featureNameLanguageExts;
	}
	#endregion

	#region Implmement IEnumerable, so container can be iterated with foreach
	/// <summary>
	/// Yields the values of the name lookup, so headerless comment mappings are not enumerated.
	/// </summary>
	public IEnumerator<ColumnMapping> GetEnumerator()
	{
		var enumerator = _columnNameDictionary.Values.GetEnumerator();
		return enumerator;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
	#endregion
}
