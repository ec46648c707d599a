/*
 * Defines the exception types of the standard-items import, grouped by where they arise: setup,
 * permission and base-feature validation, columns, single cells, the key column, parent and stage
 * columns, key lookup, applying an import mapping, and the running import. Each class only
 * forwards its arguments to a shared base. Where it has extra data, it copies that data once in
 * its constructor into get-only properties or readonly fields. The chosen base decides which
 * location travels with the error: none, one column index, one or two cells, or two row indices.
 */
using Renraro.ImporterCommon;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterStandardItems;
using System.Collections.Generic;

namespace Renraro.ImporterStandardItems
{
    // 
    // General exceptions
    //
    public class PImportNoExcelOrDataTableSuppliedToImport : PCommonBaseException
    {
        /// <summary>
        /// Carries only a message, like every other type here that derives from
        /// PCommonBaseException, so it points at no column, cell or row.
        /// </summary>
        public PImportNoExcelOrDataTableSuppliedToImport(string message) : base(message)
        {

        }
    }

    public class PImportStdSettingsMustBeInitialized : PCommonBaseException
    {
        public PImportStdSettingsMustBeInitialized(string message) : base(message)
        {

        }
    }

    public class PNumberFormatIsIllegal : PCommonBaseException
    {
        public PNumberFormatIsIllegal(string message) : base(message)
        {

        }
    }

    //
    // Validation exceptions
    //
    public class PImportStdOnlyARenraroUserMayImportStandardItems : PCommonBaseException
    {
        /// <summary>
        /// The permission and role exceptions in this group carry only a message, so any detail
        /// about the user or the role must be written into that text.
        /// </summary>
        public PImportStdOnlyARenraroUserMayImportStandardItems(string message) : base(message)
        {

        }
    }

    public class PImportARenraroUserMustBeEditorToRunImport : PCommonBaseException
    {
        public PImportARenraroUserMustBeEditorToRunImport(string message) : base(message)
        {

        }
    }

    public class PImportUserMustHaveImportDataRoleToRunImport : PCommonBaseException
    {
        public PImportUserMustHaveImportDataRoleToRunImport(string message) : base(message)
        {

        }
    }

    public class PImportUserMustHaveImportWithoutValidationRoleInOrderToCreateUnknownSelectables : PCommonBaseException
    {
        public PImportUserMustHaveImportWithoutValidationRoleInOrderToCreateUnknownSelectables(string message) : base(message)
        {

        }
    }

    public class PImportUserMustHaveImportWithoutValidationRoleInOrderToImportWithoutFeatureValidation : PCommonBaseException
    {
        public PImportUserMustHaveImportWithoutValidationRoleInOrderToImportWithoutFeatureValidation(string message) : base(message)
        {

        }
    }

    /// <summary>
    /// This exception and the base-feature exceptions after it also carry no location, so the
    /// offending feature can only be named in the message.
    /// </summary>
    public class PImportBaseFeatureNameMayNotHaveLanguageIdOrBeCommentedOut : PCommonBaseException
    {
        public PImportBaseFeatureNameMayNotHaveLanguageIdOrBeCommentedOut(string message) : base(message)
        {

        }
    }

    public class PImportStdBaseFeatureDoesNotExist : PCommonBaseException
    {
        public PImportStdBaseFeatureDoesNotExist(string message) : base(message)
        {

        }
    }

    public class PImportStdBaseFeatureMustBeASelectable : PCommonBaseException
    {
        public PImportStdBaseFeatureMustBeASelectable(string message) : base(message)
        {

        }
    }

    public class PImportStdBaseFeatureMayNotInheritItsValuesFromOtherFeature : PCommonBaseException
    {
        public PImportStdBaseFeatureMayNotInheritItsValuesFromOtherFeature(string message) : base(message)
        {

        }
    }

    /// <summary>
    /// Closes the validation group and, like the rest of it, holds nothing beyond the message.
    /// </summary>
    public class PImportCannotImportIntoAStagedFeature : PCommonBaseException
    {
        public PImportCannotImportIntoAStagedFeature(string message) : base(message)
        {

        }
    }

    //
    // ColumnExceptions
    // 
    public class PImportStdTooFewColumnsToImport : PCommonBaseException
    {
        /// <summary>
        /// Still a message-only exception, unlike the two column exceptions after it.
        /// </summary>
        public PImportStdTooFewColumnsToImport(string message) : base(message)
        {

        }
    }

    /// <summary>
    /// Hands the index of the offending column, together with the message, to
    /// PCommonColumnBaseException.
    /// </summary>
    public class PImportUserCantImportToLanguageWithoutAccessToIt : PCommonColumnBaseException
    {
        public PImportUserCantImportToLanguageWithoutAccessToIt(string message, int colIndex) : base(message, colIndex)
        {
        }
    }

    /// <summary>
    /// Has the same shape as the class above: a message plus the index of the column concerned.
    /// </summary>
    public class PImportCantImportToLanguageThatIsNotActiveInstallation : PCommonColumnBaseException
    {
        public PImportCantImportToLanguageThatIsNotActiveInstallation(string message, int colIndex) : base(message, colIndex)
        {
        }
    }

    //
    // Cell exceptions
    //
    public class PImportKeyEmpty : PCommonCellBaseException
    {
        /// <summary>
        /// Each cell exception passes the Cell it concerns to PCommonCellBaseException, so the
        /// error carries that cell along with the message.
        /// </summary>
        public PImportKeyEmpty(string message, Cell cell) : base(message, cell)
        {

        }
    }

    public class PImportMultipleKeysFound : PCommonCellBaseException
    {
        public PImportMultipleKeysFound(string message, Cell cell) : base(message, cell)
        {
        }
    }

    public class PImportItemIdDoesNotExistOrIsOfAnotherType : PCommonCellBaseException
    {
        public PImportItemIdDoesNotExistOrIsOfAnotherType(string message, Cell cell) : base(message, cell)
        {
        }
    }

    public class PImportStageMismatch : PCommonCellBaseException
    {
        public PImportStageMismatch(string message, Cell cell) : base(message, cell)
        {
        }
    }

    /// <summary>
    /// Unlike the cell exceptions around it, this one derives from PImportInternalCellException and
    /// always passes null as that base's third argument.
    /// </summary>
    public class PKeyCouldNotBeFoundInCell : PImportInternalCellException
    {
        public PKeyCouldNotBeFoundInCell(string message, Cell cell) : base(message, cell, null)
        {
        }
    }

    /// <summary>
    /// Uses the same base and the same null third argument as PKeyCouldNotBeFoundInCell.
    /// </summary>
    public class PImportNotAllowedToSupplyANegativeItemId : PImportInternalCellException
    {
        public PImportNotAllowedToSupplyANegativeItemId(string message, Cell cell) : base(message, cell, null)
        {
        }
    }

    public class PImportKeyWasNotFoundInRenraro : PCommonCellBaseException
    {
        public PImportKeyWasNotFoundInRenraro(string message, Cell cell) : base(message, cell)
        {

        }
    }

    /// <summary>
    /// The stage lookup exceptions from here to PImportMultipleStageItemsWithName each hand the
    /// message and the Cell to PCommonCellBaseException and add no other data.
    /// </summary>
    public class PImportStageDoesNotExist : PCommonCellBaseException
    {
        public PImportStageDoesNotExist(string message, Cell cell) : base(message, cell)
        {

        }
    }

    public class PImportStageOfParentDoesNotMatch : PCommonCellBaseException
    {
        public PImportStageOfParentDoesNotMatch(string message, Cell cell) : base(message, cell)
        {

        }
    }

    public class PImportMultipleStageItemsWithName : PCommonCellBaseException
    {
        public PImportMultipleStageItemsWithName(string message, Cell cell) : base(message, cell)
        {
        }
    }

    public class PImportNegativeParentIdSupplied : PCommonCellBaseException
    {
        public PImportNegativeParentIdSupplied(string message, Cell cell) : base(message, cell)
        {
        }
    }

    /// <summary>
    /// This exception and the MayNotHold exceptions below carry only the message and the Cell.
    /// Which rule was broken is known only from the class type.
    /// </summary>
    public class PImportKeyMayNotHoldDeleteValues : PCommonCellBaseException
    {
        public PImportKeyMayNotHoldDeleteValues(string message, Cell cell) : base(message, cell)
        {
        }
    }

    public class PImportParentDesignatorMayNotHoldAPath : PCommonCellBaseException
    {
        public PImportParentDesignatorMayNotHoldAPath(string message, Cell cell) : base(message, cell)
        {
        }
    }

    public class PImportParentDesignatorMayNotHoldMultipleValues : PCommonCellBaseException
    {
        public PImportParentDesignatorMayNotHoldMultipleValues(string message, Cell cell) : base(message, cell)
        {
        }
    }

    public class PImportParentDesignatorMayNotHoldDeleteValues : PCommonCellBaseException
    {
        public PImportParentDesignatorMayNotHoldDeleteValues(string message, Cell cell) : base(message, cell)
        {
        }
    }

    /// <summary>
    /// The two stage-value exceptions likewise carry just the message and the Cell passed in by the
    /// caller.
    /// </summary>
    public class PImportStageValueMayNotByTheEmptyValue : PCommonCellBaseException
    {
        public PImportStageValueMayNotByTheEmptyValue(string message, Cell cell) : base(message, cell)
        {
        }
    }

    public class PImportStageValueMayNotByDeleteValues : PCommonCellBaseException
    {
        public PImportStageValueMayNotByDeleteValues(string message, Cell cell) : base(message, cell)
        {
        }
    }

    //
    // Key column exceptions
    //
    public class PImportKeyFeatureMayNotBeCommentedOut : PCommonBaseException
    {
        /// <summary>
        /// The key column exceptions go back to the message-only PCommonBaseException, so none of
        /// them records which column was examined.
        /// </summary>
        public PImportKeyFeatureMayNotBeCommentedOut(string message) : base(message)
        {

        }
    }

    public class PImportKeyFeatureMayNotBeADesignator : PCommonBaseException
    {
        public PImportKeyFeatureMayNotBeADesignator(string message) : base(message)
        {

        }
    }

    public class PImportKeyFeatureMustContainFeatureNameOrId : PCommonBaseException
    {
        public PImportKeyFeatureMustContainFeatureNameOrId(string message) : base(message)
        {

        }
    }

    public class PImportFeatureSpecifiedAsKeyColumnNameDoesNotExist : PCommonBaseException
    {
        public PImportFeatureSpecifiedAsKeyColumnNameDoesNotExist(string message) : base(message)
        {

        }
    }

    public class PImportNoSuitableColumnCanBeFoundInDataTableToUseAsKey : PCommonBaseException
    {
        public PImportNoSuitableColumnCanBeFoundInDataTableToUseAsKey(string message) : base(message)
        {

        }
    }


    public class PImportKeyFeatureFoundInFirstColumnDoesNotExist : PCommonBaseException
    {
        public PImportKeyFeatureFoundInFirstColumnDoesNotExist(string message) : base(message)
        {

        }
    }

    public class PImportKeyFeatureSpecifiedMayNotBeSelectable : PCommonBaseException
    {
        public PImportKeyFeatureSpecifiedMayNotBeSelectable(string message) : base(message)
        {

        }
    }

    public class PImportFeatureOfDataTypeCannotBeUsedAsKey : PCommonBaseException
    {
        public PImportFeatureOfDataTypeCannotBeUsedAsKey(string message) : base(message)
        {

        }
    }

    public class PImportKeyFeatureSpecifiedMayNotBeAMultiValue : PCommonBaseException
    {
        public PImportKeyFeatureSpecifiedMayNotBeAMultiValue(string message) : base(message)
        {

        }
    }

    public class PImportKeyFeatureSpecifiedMayNotBeInheritable : PCommonBaseException
    {
        public PImportKeyFeatureSpecifiedMayNotBeInheritable(string message) : base(message)
        {

        }
    }

    //
    // Parent column exceptions
    //
    public class PImportToParentDesignatorMayNotBeUsedWithoutParentDesignator : PCommonColumnBaseException
    {
        /// <summary>
        /// Passes a single column number to PCommonColumnBaseException.
        /// </summary>
        public PImportToParentDesignatorMayNotBeUsedWithoutParentDesignator(string message, int columnNo) : base(message, columnNo)
        {

        }
    }

    /// <summary>
    /// Passes two column numbers, X first and then Y, to PCommonTwoColumnBaseException, so both
    /// columns involved travel with the error.
    /// </summary>
    public class PImportToParentDesignatorsMustMatchWhenParentToSpecified : PCommonTwoColumnBaseException
    {
        public PImportToParentDesignatorsMustMatchWhenParentToSpecified(string message, int columnNoX, int columnNoY) : base(message, columnNoX, columnNoY)
        {

        }
    }

    //
    // Stage column exceptions
    // 
    public class PImportStageFeatureColumnAddedMoreThanOnce : PCommonBaseException
    {
        /// <summary>
        /// The stage column exceptions carry only a message, so the staged feature in question
        /// appears only in the text.
        /// </summary>
        public PImportStageFeatureColumnAddedMoreThanOnce(string message) : base(message)
        {

        }
    }

    public class PImportWhenImportingToAStagedFeatureStageColumnMustBeSupplied : PCommonBaseException
    {
        public PImportWhenImportingToAStagedFeatureStageColumnMustBeSupplied(string message) : base(message)
        {

        }
    }

    public class PImportCantImportToStagedFeatureExceptWhenBaseFeature : PCommonBaseException
    {
        public PImportCantImportToStagedFeatureExceptWhenBaseFeature(string message) : base(message)
        {

        }
    }

    // 
    // Key and parent identification
    //
    public class PImportCantFindColumnContainingKeys : PCommonBaseException
    {
        public PImportCantFindColumnContainingKeys(string message) : base(message)
        {

        }
    }

    /// <summary>
    /// Keeps the KeyColumnName it was given, so a handler can read which key column was meant
    /// without parsing the message.
    /// </summary>
    public class PImportKeyFeatureColumnDoesNotExistAsExcelHeaderInMappings : PCommonBaseException
    {
        public Model.ImporterCommon.KeyColumnName KeyColumnName { get; }

        public PImportKeyFeatureColumnDoesNotExistAsExcelHeaderInMappings(string message, Model.ImporterCommon.KeyColumnName keyColumnName) : base(message)
        {
            KeyColumnName = keyColumnName;
        }
    }

    /// <summary>
    /// Has the same shape as the class above: a message plus the KeyColumnName, exposed as a
    /// get-only property.
    /// </summary>
    public class PImportKeyFeatureColumnMustBeMappedToAFeature : PCommonBaseException
    {
        public Model.ImporterCommon.KeyColumnName KeyColumnName { get; }

        public PImportKeyFeatureColumnMustBeMappedToAFeature(string message, Model.ImporterCommon.KeyColumnName keyColumnName) : base(message)
        {
            KeyColumnName = keyColumnName;
        }
    }

    //
    // Applying import mapping
    //
    public class PApplyMappingExcelCaptionNotFoundInMappings : PCommonBaseException
    {
        /// <summary>
        /// The caption is exposed apart from the message, so handlers can use the raw header text
        /// directly.
        /// </summary>
        public string ExcelCaption { get; }

        public PApplyMappingExcelCaptionNotFoundInMappings(string message, string excelCaption) : base(message)
        {
            this.ExcelCaption = excelCaption;
        }
    }

    /// <summary>
    /// Keeps the base feature name as plain string text, exactly as the caller supplied it.
    /// </summary>
    public class PApplyMappingBaseFeatureDoesNotExist : PCommonBaseException
    {
        public string BaseFeature { get; }

        public PApplyMappingBaseFeatureDoesNotExist(string message, string baseFeature) : base(message)
        {
            this.BaseFeature = baseFeature;
        }
    }

    /// <summary>
    /// Holds two base-feature names side by side: the one being imported to and the one stored with
    /// the mapping set. The constructor takes them in that order, after the message.
    /// </summary>
    public class PApplyMappingBaseFeaturesDoNotMatch : PCommonBaseException
    {
        public string BaseFeatureImportedTo { get; }
        public string BaseFeatureInImportMappingSet { get; }

        public PApplyMappingBaseFeaturesDoNotMatch(string message,
            string baseFeatureImportedTo,
            string baseFeatureInImportMappingSet) : base(message)
        {
            this.BaseFeatureImportedTo = baseFeatureImportedTo;
            this.BaseFeatureInImportMappingSet = baseFeatureInImportMappingSet;
        }
    }
    //
    // Exceptions in flow of running import
    //
    public class PImportDuplicateKeyInImportedData : PCommonTwoRowBaseException
    {
        /// <summary>
        /// Derives from PCommonTwoRowBaseException, which receives the two row indices. The shared
        /// key value itself is kept here in ImportValue.
        /// </summary>
        public readonly ImportValue ImportValue;

        public PImportDuplicateKeyInImportedData(string message, int rowIndexX, int rowIndexY, ImportValue importValue)
            : base(message, rowIndexX, rowIndexY)
        {
            this.ImportValue = importValue;
        }
    }

    public class PImportDuplicateKeyInDatabase : PCommonCellBaseException
    {
        /// <summary>
        /// These are public readonly fields rather than properties; each is assigned once in the
        /// constructor and cannot be reassigned afterwards.
        /// </summary>
        public readonly StandardItemsKey Key;
        public readonly ImportValue PathImportValue;
        public readonly ImportValue DuplicateImportValue;
        public readonly int DuplicateCount;

        /// <summary>
        /// Besides the Cell, records the key, the path value, the value found more than once and
        /// how many times it was found.
        /// </summary>
        public PImportDuplicateKeyInDatabase(string message, StandardItemsKey key, ImportValue pathImportValue, ImportValue duplicateImportValue, int duplicateCount, Cell cell) : base(message, cell)
        {
            Key = key;
            PathImportValue = pathImportValue;
            DuplicateImportValue = duplicateImportValue;
            DuplicateCount = duplicateCount;
        }
    }

    public class PImportParentIdDoesNotExistException : PCommonCellBaseException
    {
        public readonly int ParentId;

        /// <summary>
        /// Keeps the parent id as a plain int, next to the Cell handed to the base.
        /// </summary>
        public PImportParentIdDoesNotExistException(string message, int parentId, Cell cell) : base(message, cell)
        {
            ParentId = parentId;
        }
    }

    public class PImportDuplicateOnParentInDatabase : PCommonCellBaseException
    {
        public readonly int ParentId;
        public readonly ImportValue DuplicateImportValue;
        public readonly int DuplicateCount;

        /// <summary>
        /// Records the parent id under which duplicates were counted, the duplicated value and its
        /// count, together with the Cell.
        /// </summary>
        public PImportDuplicateOnParentInDatabase(string message, int parentId, ImportValue duplicateImportValue, int duplicateCount, Cell cell)
            : base(message, cell)
        {
            ParentId = parentId;
            DuplicateImportValue = duplicateImportValue;
            DuplicateCount = duplicateCount;
        }
    }

    /// <summary>
    /// An internal exception with no Cell; the int it receives is stored in the field named
    /// ParentId.
    /// </summary>
    public class PImportItemIdDoesNotExistExceptionInternal : PImportInternalException
    {
        public readonly int ParentId;

        public PImportItemIdDoesNotExistExceptionInternal(string message, int parentId)
            : base(message)
        {
            ParentId = parentId;
        }
    }

    public class PImportDuplicateImportValuesOnChildrenInternal : PCommonBaseException
    {
        public readonly int ParentId;
        public readonly ImportValue DuplicateImportValue;
        public readonly int DuplicateCount;

        /// <summary>
        /// Carries the same parent id, value and count as PImportDuplicateOnParentInDatabase, but
        /// no Cell.
        /// </summary>
        public PImportDuplicateImportValuesOnChildrenInternal(string message, int parentId, ImportValue duplicateImportValue, int duplicateCount)
            : base(message)
        {
            ParentId = parentId;
            DuplicateImportValue = duplicateImportValue;
            DuplicateCount = duplicateCount;
        }
    }

    public class PImportDuplicatePathElementInDatabaseInternal : PImportInternalException
    {
        public readonly ImportValue PathImportValue;
        public readonly ImportValue ToPathImportValue;
        public readonly ImportValue DuplicateImportValue;
        public readonly int DuplicateCount;

        /// <summary>
        /// Keeps four values: the path, the to-path, the duplicated element and its count. No cell
        /// or row is attached.
        /// </summary>
        public PImportDuplicatePathElementInDatabaseInternal(string message,
            ImportValue pathImportValue,
            ImportValue toPathImportValue,
            ImportValue duplicateImportValue,
            int duplicateCount)
            : base(message)
        {
            PathImportValue = pathImportValue;
            ToPathImportValue = toPathImportValue;
            DuplicateImportValue = duplicateImportValue;
            DuplicateCount = duplicateCount;
        }
    }

    public class PImportParentAndKeyDuplicateValueInternal : PImportInternalException
    {
        public readonly ImportValue KeyImportValue;
        public readonly ImportValue ParentImportValue;

        /// <summary>
        /// The parameters come in parent-then-key order and are stored that way, with no cell
        /// attached.
        /// </summary>
        public PImportParentAndKeyDuplicateValueInternal(string message, ImportValue parentImportValue, ImportValue keyImportValue)
            : base(message)
        {
            ParentImportValue = parentImportValue;
            KeyImportValue = keyImportValue;
        }
    }

    public class PImportDuplicateCombinedParentAndKey : PCommonTwoCellBaseException
    {
        /// <summary>
        /// The base receives the parent cell first and the key cell second.
        /// </summary>
        public PImportDuplicateCombinedParentAndKey(string message, ImportValue parentImportValue, ImportValue keyImportValue, Cell parentCell, Cell keyCell)
            : base(message, parentCell, keyCell)
        {
        }
    }

    public class PImportCombinedParentKeyWasNotFoundInRenraro : PCommonTwoCellBaseException
    {
        /// <summary>
        /// The order here is the reverse of PImportDuplicateCombinedParentAndKey: the key cell goes
        /// to the base first and the parent cell second, matching the parameter order.
        /// </summary>
        public PImportCombinedParentKeyWasNotFoundInRenraro(string message, ImportValue keyImportValue, ImportValue parentImportValue, Cell keyCell, Cell parentCell)
            : base(message, keyCell, parentCell)
        {
        }
    }

    public class PImportCircularReferenceFound : PCommonBaseException
    {
        public readonly List<int> RowIndices;

        /// <summary>
        /// Stores the given list object itself rather than a copy, so later changes the caller
        /// makes to it show through RowIndices.
        /// </summary>
        public PImportCircularReferenceFound(string message, List<int> rowIndices) : base(message)
        {
            RowIndices = rowIndices;
        }
    }

    public class PImportPathElementNotFoundInDatabase : PImportInternalException
    {
        public readonly ImportValue PathImportValue;
        public readonly ImportValue PathElementMissingImportValue;

        /// <summary>
        /// Names both the full path value and the single element of it that was missing.
        /// </summary>
        public PImportPathElementNotFoundInDatabase(string message, ImportValue pathImportValue, ImportValue pathElementMissingImportValue) : base(message)
        {
            PathImportValue = pathImportValue;
            PathElementMissingImportValue = pathElementMissingImportValue;
        }
    }

    public class PImportNoRowsToImport : PCommonBaseException
    {
        public PImportNoRowsToImport(string message) : base(message)
        {

        }
    }

    public class PValidateRunException : PCommonBaseException
    {
        public ValidationKind ValidationKind { get; }

        /// <summary>
        /// Exposes the ValidationKind as a get-only property, so handlers can branch on which
        /// validation failed without reading the message.
        /// </summary>
        public PValidateRunException(ValidationKind validationKind, string message) : base(message)
        {
            this.ValidationKind = validationKind;
        }
    }
}
