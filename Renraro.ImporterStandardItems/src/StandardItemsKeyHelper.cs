/*
 * Turns key, parent and stage cells of an import row (a DataRow) or of a stored PRow into
 * validated ImportValue or StandardItemsKey objects, and keeps keys matched to the row they came
 * from. Each public DataRow reader fetches the raw cell through a private getter, rejects delete
 * markers, multiple values or paths depending on the designator, converts the value with the
 * converter or TypeConversionUtil, and then calls assignStageToImportValue. That call copies the
 * stage from the row's staging column onto the result and onto every hierarchy element. The
 * hierarchical builders combine a parent or parent-path value with the key value into one
 * list-based ImportValue. Error Cells use the zero-based DataRow column index plus one, so
 * ColumnIndex 0 is reported as column 1. StandardItemsKeyRowIndexContainer matches keys with an
 * equality comparer built from the key's DataType, so key equality follows that comparer and not
 * reference identity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Renraro.CommonImportExport;
using Renraro.ImporterCommon;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Renraro.Utils;
using Lorviro;
using Lorviro.Api;

namespace Renraro.ImporterStandardItems;

public static class StandardItemsKeyHelper
{
    /// <summary>
    /// Reads the key through GetKeyAsImportValueFromDataRow and wraps it in a StandardItemsKey. If
    /// conversion reported a binary lookup and the key's data type is binary, the cell-based value
    /// is replaced by a binary import value built through binaryProvider before wrapping. A null
    /// import value gives a null key instead of a key around null.
    /// </summary>
    public static StandardItemsKey GetKeyAsStandardItemsKeyFromDataRow(DataRow dataRow, KeyInfo keyInfo, ICommonTypesConverter converter, int rowIndex, BinaryProvider binaryProvider)
    {
        var importValue = GetKeyAsImportValueFromDataRow(dataRow, keyInfo, converter, rowIndex, out var lookupKind);
        if (lookupKind == LookupKind.Binary && keyInfo.DataType.IsBinary())
            importValue = ImportValueHelper.ConvertCellImportValueToBinaryImportValue(importValue, keyInfo.DataType, binaryProvider);
        var standardItemsKey = importValue is not null ? new StandardItemsKey(importValue) : null;
        return standardItemsKey;
    }

    /// <summary>
    /// With one key (keyInfo.ColumnIndex)
    /// </summary>
    /// <exception cref="PImportKeyMayNotHoldDeleteValues"></exception>
    /// <exception cref="PImportKeyEmpty"></exception>
    /// <exception cref="PImportMultipleKeysFound"></exception>
    /// <exception cref="PImportCellValueForKeyCouldNotBeInterpretedAsAnInteger"></exception>
    public static ImportValue GetKeyAsImportValueFromDataRow(DataRow dataRow, KeyInfo keyInfo, ICommonTypesConverter converter, int rowIndex, out LookupKind lookupKind)
    {
        var colIndex = keyInfo.ColumnIndex;
        var cell = new Cell(colIndex + 1, rowIndex, CellKind.Cell); //Converter might use this to report errors
        var value = getKeyAsCellValueFromDataRow(dataRow, keyInfo);
        // Delete markers are rejected before any conversion, so a key cell can never ask for a
        // deletion.
        if (value.IsDeleteValue())
            throw new PImportKeyMayNotHoldDeleteValues("Key may not hold " + CommonConstants.DeleteValues, cell);
        try
        {
            // ShouldBeSingle requests one value, and the count checks below enforce exactly one:
            // zero values throws PImportKeyEmpty and two or more throws PImportMultipleKeysFound.
            // lookupKind comes from this call.
            var importValues = value.GetCellValueAsImportValues(keyInfo.FeatureNameLanguageExt, keyInfo.DataType, MultiValueHierarchyKind.ShouldBeSingle, converter, cell, out lookupKind);
            var count = importValues.Count;
            if (count == 0)
                throw new PImportKeyEmpty("Found empty value for Key.", cell);
            if (count > 1)
                throw new PImportMultipleKeysFound("Multiple keys found in cell", cell);
            var importValue = importValues.Single();
            // The stage is attached here, so callers get a key that already carries the row's
            // stage when a staging feature is configured.
            assignStageToImportValue(importValue, dataRow, keyInfo.StageInfo, converter, rowIndex);
            return importValue;
        }
        catch (PImportCellValueCouldNotBeReadAsASemicolonSeparatedListOfIntegers)
        {
            // Only the integer-list parsing failure is translated into the key-specific exception;
            // every other exception from conversion propagates unchanged.
            throw new PImportCellValueForKeyCouldNotBeInterpretedAsAnInteger("Cell value could not be interpreted as key-value. It must be single integer", cell);
        }
    }

    /// <summary>
    /// Picks the From or To parent info; a missing parent-path configuration is an internal error,
    /// not a data error. A string cell may hold only one semicolon-separated value, but pipes are
    /// allowed as path separators, and each pipe element is checked for delete markers. For example
    /// "A|B" passes, while "A;B" is rejected as multiple values. Non-string cells skip these checks
    /// and go straight to TypeConversionUtil.
    /// </summary>
    public static ImportValue GetParentPathFromDataRow(DataRow dataRow, KeyInfo keyInfo, ParentFromOrToKind parentFromOrToKind, ICommonTypesConverter converter, int rowIndex)
    {
        var keyParentInfo = parentFromOrToKind == ParentFromOrToKind.From ? keyInfo.ParentInfo : keyInfo.ToParentInfo;
        if (!keyParentInfo.HasParentPath)
            throw new PImportInternalException($"Key-info does not hold {keyParentInfo.ParentDesignatorKind}");
        var cell = new Cell(keyParentInfo.ParentDesignatorColumnIndex + 1, rowIndex, CellKind.Cell); //Converter might use this to report errors
        var value = getParentDesignatorAsCellValueFromDataRow(dataRow, keyParentInfo);
        if (value is string valueAsString)
        {
            throwParentDesignatorExceptionIfMultipleValues(keyParentInfo.ParentDesignatorKind, keyParentInfo.ParentFromOrToKind, valueAsString, cell);
            throwParentDesignatorExceptionIfAnyPathElementContainDeleteValues(keyParentInfo.ParentDesignatorKind, keyParentInfo.ParentFromOrToKind, valueAsString.SplitStringOnPipe(), cell);
        }
        var parentPathAsImportValue = TypeConversionUtil.GetParentPathAsImportValue(value, keyInfo, converter, parentFromOrToKind, cell);
        assignStageToImportValue(parentPathAsImportValue, dataRow, keyInfo.StageInfo, converter, rowIndex);
        return parentPathAsImportValue;
    }

    /// <summary>
    /// Same flow as GetParentPathFromDataRow, but a parent must be a single element. "A|B" is
    /// rejected as a path, and the whole string is tested for delete markers rather than each
    /// element.
    /// </summary>
    public static ImportValue GetParentFromDataRow(DataRow dataRow, KeyInfo keyInfo, ParentFromOrToKind parentFromOrToKind, ICommonTypesConverter converter, int rowIndex)
    {
        var keyParentInfo = parentFromOrToKind == ParentFromOrToKind.From ? keyInfo.ParentInfo : keyInfo.ToParentInfo;
        if (!keyParentInfo.HasParent)
            throw new PImportInternalException($"Key-info does not hold {keyParentInfo.ParentDesignatorKind}");
        var cell = new Cell(keyParentInfo.ParentDesignatorColumnIndex + 1, rowIndex, CellKind.Cell); //Converter might use this to report errors
        var value = getParentDesignatorAsCellValueFromDataRow(dataRow, keyParentInfo);
        if (value is string valueAsString)
        {
            // The checks run in this order, so "A|B;C" is reported as multiple values before the
            // path check is reached.
            throwParentDesignatorExceptionIfMultipleValues(keyParentInfo.ParentDesignatorKind, keyParentInfo.ParentFromOrToKind, valueAsString, cell);
            throwParentDesignatorExceptionIfMultplePathElements(keyParentInfo.ParentDesignatorKind, keyParentInfo.ParentFromOrToKind, valueAsString, cell);
            throwParentDesignatorExceptionIfDeleteValues(keyParentInfo.ParentDesignatorKind, keyParentInfo.ParentFromOrToKind, valueAsString, cell);
        }
        var parentImportValue = TypeConversionUtil.GetParentAsImportValue(value, keyInfo, converter, parentFromOrToKind, cell);
        assignStageToImportValue(parentImportValue, dataRow, keyInfo.StageInfo, converter, rowIndex);
        return parentImportValue;
    }

    /// <summary>
    /// Uses the same single-value, single-element and delete checks as GetParentFromDataRow. The
    /// conversion uses only the cell value and cell, so the converter here serves only the stage
    /// lookup.
    /// </summary>
    public static ImportValue GetParentIdFromDataRow(DataRow dataRow, KeyInfo keyInfo, ParentFromOrToKind parentFromOrToKind, ICommonTypesConverter converter, int rowIndex)
    {
        var keyParentInfo = parentFromOrToKind == ParentFromOrToKind.From ? keyInfo.ParentInfo : keyInfo.ToParentInfo;
        if (!keyParentInfo.HasParentId)
            throw new PImportInternalException($"Key-info does not hold {keyParentInfo.ParentDesignatorKind}");
        var colIndex = keyParentInfo.ParentDesignatorColumnIndex;
        var cell = new Cell(colIndex + 1, rowIndex, CellKind.Cell); //Converter might use this to report errors
        var value = getParentDesignatorAsCellValueFromDataRow(dataRow, keyParentInfo);
        if (value is string valueAsString)
        {
            throwParentDesignatorExceptionIfMultipleValues(keyParentInfo.ParentDesignatorKind, keyParentInfo.ParentFromOrToKind, valueAsString, cell);
            throwParentDesignatorExceptionIfMultplePathElements(keyParentInfo.ParentDesignatorKind, keyParentInfo.ParentFromOrToKind, valueAsString, cell);
            throwParentDesignatorExceptionIfDeleteValues(keyParentInfo.ParentDesignatorKind, keyParentInfo.ParentFromOrToKind, valueAsString, cell);
        }
        var parentImportValue = TypeConversionUtil.GetParentIdImportValue(value, cell);
        assignStageToImportValue(parentImportValue, dataRow, keyInfo.StageInfo, converter, rowIndex);
        return parentImportValue;
    }

    /// <summary>
    /// Reads the key from an existing PRow instead of an import row. It finds the column by the key
    /// feature name, takes the language-specific singles when the key has a language and the
    /// language-invariant ones otherwise, and keeps the first. A missing value or a null Default
    /// gives an Empty import value instead of null, so the result is never null.
    /// </summary>
    public static ImportValue GetKeyImportValueFromPRow(IPTable pTable, PRow row, KeyInfo keyInfo)
    {
        var column = pTable.Columns.FindByNameOrID(keyInfo.FeatureNameLanguageExt.Name);
        var value = row.GetValue(column, false, null);
        ValueSingle? valueSingle = null;
        if (value is not null)
        {
            var valueEnumerable = keyInfo.FeatureNameLanguageExt.HasLanguage ? value.GetSingles(keyInfo.FeatureNameLanguageExt.Language) : value.GetSinglesLanguageInvariant();
            valueSingle = valueEnumerable.FirstOrDefault();
        }
        var importValue = valueSingle?.Default is not null
            ? ImportValueHelper.CreateImportValueFromValueSingle(valueSingle)
            : new ImportValue(ImportValueType.Empty);
        // The stage is set only when the key has a staging feature, which mirrors how DataRow keys
        // get their stage.
        if (keyInfo.HasStageFeature)
        {
            var stage = GetStageFromPRow(row, keyInfo);
            importValue.SetStage(stage);
        }
        return importValue;
    }

    /// <summary>
    /// Reads the stage as an item ID when the staging feature is marked with an ID designator, and
    /// as a string otherwise. A missing stage value returns Stage.Empty, whereas
    /// getStageFromDataRow throws on an empty stage cell.
    /// </summary>
    public static Stage GetStageFromPRow(PRow row, KeyInfo keyInfo)
    {
        var column = row.Table.Columns.FindByNameOrID(keyInfo.StageInfo.StageFeatureNameLanguageExt.Name);
        var stageValueSingle = row.GetValue(column, false, null)?.AsValueSingle;
        if (stageValueSingle is not null)
        {
            var stage = keyInfo.StageInfo.StageFeatureNameLanguageExt.HasIdDesignator ? new Stage(stageValueSingle.Item.Value) : new Stage(stageValueSingle.String);
            return stage;
        }
        return Stage.Empty;
    }

    /// <summary>
    /// Tests the whole string as one delete marker; the path variant below tests each pipe element
    /// instead.
    /// </summary>
    private static void throwParentDesignatorExceptionIfDeleteValues(ParentDesignatorKind parentDesignatorKind, ParentFromOrToKind parentFromOrToKind, string s, Cell cell)
    {
        if (TypeConversionUtil.IsDeleteValueString(s))
            throw new PImportParentDesignatorMayNotHoldDeleteValues($"{CommonConstants.GetParentDesignatorFromKindAndFromAndTo(parentDesignatorKind, parentFromOrToKind)} may not hold {CommonConstants.DeleteValues}", cell);
    }

    /// <summary>
    /// Splits on semicolons, so any cell with two or more semicolon-separated entries fails.
    /// </summary>
    private static void throwParentDesignatorExceptionIfMultipleValues(ParentDesignatorKind parentDesignatorKind, ParentFromOrToKind parentFromOrToKind, string valueAsString, Cell cell)
    {
        var values = valueAsString.SplitStringOnSemicolon();
        if (values.Count > 1)
            throw new PImportParentDesignatorMayNotHoldMultipleValues($"{CommonConstants.GetParentDesignatorFromKindAndFromAndTo(parentDesignatorKind, parentFromOrToKind)} may not hold multiple values", cell);
    }

    private static void throwParentDesignatorExceptionIfAnyPathElementContainDeleteValues(ParentDesignatorKind parentDesignatorKind, ParentFromOrToKind parentFromOrToKind,
        List<string> pathElements, Cell cell)
    {
        if (pathElements.Any(pe => TypeConversionUtil.IsDeleteValueString(pe)))
            throw new PImportParentDesignatorMayNotHoldDeleteValues($"{CommonConstants.GetParentDesignatorFromKindAndFromAndTo(parentDesignatorKind, parentFromOrToKind)} may not hold {CommonConstants.DeleteValues}", cell);
    }

    /// <summary>
    /// Splits on pipes and rejects more than one element, because a plain parent or parent ID names
    /// a single node and not a path. It returns the split elements.
    /// </summary>
    private static List<string> throwParentDesignatorExceptionIfMultplePathElements(ParentDesignatorKind parentDesignatorKind, ParentFromOrToKind parentFromOrToKind, string valueAsString, Cell cell)
    {
        var pathElements = valueAsString.SplitStringOnPipe();
        if (pathElements.Count > 1)
            throw new PImportParentDesignatorMayNotHoldAPath($"{CommonConstants.GetParentDesignatorFromKindAndFromAndTo(parentDesignatorKind, parentFromOrToKind)} may not hold a path", cell);
        return pathElements;
    }


    /// <summary>
    /// Builds the full hierarchy by appending the key to the end of the parent path; for example,
    /// parent path [A, B] and key C become [A, B, C]. The resulting Cell points at the key column,
    /// and the stage is reassigned to the combined value and to each element.
    /// </summary>
    public static ImportValue GetFullPathHierarchicalImportValueFromDataRow(DataRow dataRow, KeyInfo keyInfo, ParentFromOrToKind parentFromOrToKind, ICommonTypesConverter converter, int rowIndex)
    {
        var keyImportValue = GetKeyAsImportValueFromDataRow(dataRow, keyInfo, converter, rowIndex, out _);
        var parentPathImportValue = GetParentPathFromDataRow(dataRow, keyInfo, parentFromOrToKind, converter, rowIndex);
        //parentPathImportValue will be empty if there's no parent-path.
        //This means there's no need to distingush between 'Noun' and 'Path'
        var importValue = AddPathElementToHierarchicalImportValue(parentPathImportValue, keyImportValue, new Cell(keyInfo.ColumnIndex + 1, rowIndex, CellKind.Cell));
        assignStageToImportValue(importValue, dataRow, keyInfo.StageInfo, converter, rowIndex);
        return importValue;
    }

    /// <summary>
    /// Copies the existing hierarchy into a new list, so the input value's own list is not changed.
    /// A null value or a null Hierarchy starts from an empty list, giving a one-element hierarchy.
    /// The result takes its stage from the appended element, not from the original hierarchy.
    /// </summary>
    public static ImportValue AddPathElementToHierarchicalImportValue(ImportValue hierarchicalImportValue, ImportValue importValueToAdd, Cell cell)
    {
        var entities = hierarchicalImportValue?.Hierarchy;
        var newEntities = entities is not null ? new List<ImportValue>(entities) : new List<ImportValue>();
        newEntities.Add(importValueToAdd);
        var importValue = new ImportValue(newEntities, HierarchyBehavior.NoBehavior, cell);
        importValue.SetStage(importValueToAdd.Stage);
        return importValue;
    }

    /// <summary>
    /// Used for KeyOnEntity
    /// </summary>
    public static ImportValue GetParentKeyPathHierarchicalImportValueFromDataRow(DataRow dataRow, KeyInfo keyInfo, ParentFromOrToKind parentFromOrToKind, ICommonTypesConverter converter, int rowIndex)
    {
        var keyImportValue = GetKeyAsImportValueFromDataRow(dataRow, keyInfo, converter, rowIndex, out _);
        var parentImportValue = GetParentFromDataRow(dataRow, keyInfo, parentFromOrToKind, converter, rowIndex);
        var elements = new List<ImportValue>();
        if (parentImportValue is not null)
            elements.Add(parentImportValue);
        elements.Add(keyImportValue);
        var importValue = new ImportValue(elements, HierarchyBehavior.NoBehavior, new Cell(keyInfo.ColumnIndex + 1, rowIndex, CellKind.Cell));
        assignStageToImportValue(importValue, dataRow, keyInfo.StageInfo, converter, rowIndex);
        return importValue;
    }

    #region private
    /// <summary>
    /// Indexes the DataRow by the zero-based key column and returns the raw object, which may be
    /// DBNull or a non-string type.
    /// </summary>
    private static object getKeyAsCellValueFromDataRow(DataRow dataRow, KeyInfo keyInfo)
    {
        var cellValue = dataRow[keyInfo.ColumnIndex];
        return cellValue;
    }

    /// <summary>
    /// Same raw read as for the key, but from the parent designator column of the chosen From or To
    /// parent info.
    /// </summary>
    private static object getParentDesignatorAsCellValueFromDataRow(DataRow dataRow, KeyParentInfo parentInfo)
    {
        var cellValue = dataRow[parentInfo.ParentDesignatorColumnIndex];
        return cellValue;
    }

    /// <summary>
    /// Does nothing for a null import value or when no staging feature is configured. Otherwise the
    /// stage is set on the value and, for hierarchical values, on each element as well, so every
    /// path element carries the same stage as the whole.
    /// </summary>
    private static void assignStageToImportValue(ImportValue importValue, DataRow dataRow, StageInfo stageInfo, ICommonTypesConverter converter, int rowIndex)
    {
        if (importValue is not null)
        {
            var stage = getStageFromDataRow(dataRow, stageInfo, converter, rowIndex);
            if (stage is not null)
            {
                importValue.SetStage(stage);
                if (importValue.IsHierarchical)
                {
                    foreach (var iv in importValue.Hierarchy)
                        iv.SetStage(stage);
                }
            }
        }
    }

    /// <summary>
    /// Returns null only when no staging feature is configured; callers use that null to leave
    /// values untouched. An empty or delete-marker stage cell throws. A Designator stage is
    /// converted to a string through the converter, an ID stage is parsed as an ID for that cell,
    /// and any other designator value throws.
    /// </summary>
    private static Stage? getStageFromDataRow(DataRow dataRow, StageInfo stageInfo, ICommonTypesConverter converter, int rowIndex)
    {
        if (stageInfo.HasStageFeature)
        {
            var value = dataRow[stageInfo.StageFeatureColumnIndex];
            var cell = new Cell(stageInfo.StageFeatureColumnIndex + 1, rowIndex, CellKind.Cell);
            if (value.IsEmptyValue())
                throw new PImportStageValueMayNotByTheEmptyValue($"The value supplied for the Staging-feature may not be empty.", cell);
            if (value.IsDeleteValue())
                throw new PImportStageValueMayNotByDeleteValues($"The value supplied for the Staging-feature may not be {CommonConstants.DeleteValues}.", cell);
            return stageInfo.StageFeatureIdDesignator switch
            {
                IdDesignator.Designator => new Stage(value.ConvertCellValueToString(converter)),
                IdDesignator.ID => new Stage(value.GetStageIdFromCellValue(cell)),
                _ => throw new Exception($"Unknown {nameof(IdDesignator)} '{stageInfo.StageFeatureIdDesignator}'")
            };
        }
        else
            return null;
    }
    #endregion private
}

/// <summary>
/// Maps each key to the row index it came from. Equality uses StandardItemsKeyEqualityComparer for
/// the given DataType, so two keys that the comparer treats as equal count as duplicates.
/// </summary>
public class StandardItemsKeyRowIndexContainer : IEnumerable<StandardItemsKey>
{
    private Dictionary<StandardItemsKey, int> dictionary;
    public StandardItemsKeyRowIndexContainer(DataType dataType) => dictionary = new Dictionary<StandardItemsKey, int>(new StandardItemsKeyEqualityComparer(dataType));
    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate key, so a second row holding the same
    /// key fails here instead of overwriting the first index.
    /// </summary>
    public void Add(StandardItemsKey key, int rowIndex) => dictionary.Add(key, rowIndex);
    public bool ContainsKey(StandardItemsKey key)
    {
        var containsKey = dictionary.ContainsKey(key);
        return containsKey;
    }
    /// <summary>
    /// A missing key throws a plain Exception that names the key, instead of the dictionary's
    /// KeyNotFoundException.
    /// </summary>
    public int GetRowIndex(StandardItemsKey key)
    {
        if (!dictionary.ContainsKey(key))
            throw new Exception($"Key '{key}' has not been added to {nameof(StandardItemsKeyRowIndexContainer)}");
        var value = dictionary[key];
        return value;
    }
    public bool Empty()
    {
        var empty = dictionary.Count == 0;
        return empty;
    }

    #region IEnumerable
    /// <summary>
    /// Enumerates only the keys, in the dictionary's own order, which is not guaranteed to match
    /// the order of Add calls.
    /// </summary>
    public IEnumerator<StandardItemsKey> GetEnumerator()
    {
        var enumerator = dictionary.Keys.GetEnumerator();
        return enumerator;
    }
    /// <summary>
    /// The non-generic enumerator walks the same key collection as the generic one.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        var enumerator = ((IEnumerable)this.dictionary.Keys).GetEnumerator();
        return enumerator;
    }
    #endregion IEnumerable
}
