/*
 * Checks a batch of rows headed for a selectable base feature before anything is imported, and
 * throws a specific import exception at the first rule it finds broken. PreValidateImportedData
 * runs the steps in a fixed order. It checks the user and settings and looks up the base feature,
 * builds the column mapping container, and checks language access. It then resolves the key column
 * together with the parent and stage columns, checks every row's key for uniqueness, and finally
 * counts the filled cells against a limit. Each step consumes results of earlier ones, and results
 * return to the caller through out parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Renraro.CommonImportExport;
using Renraro.ImporterCommon;
using Lorviro.Api.Queries;
using Lorviro.Dal;
using Renraro.Api;


namespace Renraro.ImporterStandardItems
{
    /// <summary>
    /// Has no fields; every method is static, and all state moves between steps as parameters and
    /// out values.
    /// </summary>
    public static class ValidateDataTable
    {
        /// <summary>
        /// On success, baseCFeature is the resolved import target, standardColumnMapping describes
        /// every column, keyInfo locates the key, parent and stage columns, keyImportValueContainer
        /// holds one identifier per row, and filledCells counts non-empty cells outside the key and
        /// comment columns. If any step throws, the caller gets none of these values.
        /// </summary>
        public static void PreValidateImportedData(ICache cache, Invoker invoker, ICommonUserInfo commonUserInfo,
                                                   DataTable dataTable,
                                                   ImportMappings importMappings,
                                                   IImportStandardItemsSettings settings, ICommonTypesConverter converter,
                                                   out ICFeature baseCFeature,
                                                   out StandardColumnMappingContainer standardColumnMapping,
                                                   out KeyInfo keyInfo,
                                                   out KeyImportValueContainer keyImportValueContainer,
                                                   out int filledCells)
        {
            // Must come first because baseCFeature, resolved here from settings.BaseFeatureName,
            // is needed by the column mapping and by every later step.
            validateFirst(cache, invoker, commonUserInfo, settings, out baseCFeature);
            standardColumnMapping = validateColumns(cache, invoker, baseCFeature, dataTable, importMappings);
            // The cast cannot yield null here, because validateFirst has already read IsEditor
            // through the same cast and would have failed first.
            validateLanguages(cache, invoker, standardColumnMapping, commonUserInfo as IUserExtended, settings);
            // When settings give no key column name, the first feature column found in the data
            // table is passed along so it can serve as the key.
            keyInfo = createStandardItemsKeyContainer(cache, standardColumnMapping, baseCFeature, settings, standardColumnMapping.FirstFeatureNameLanguageExtInDataTable);
            // Runs only after the key is resolved, because this check on the base feature columns
            // takes the key information as input.
            standardColumnMapping.ValidateBaseFeatureColumnsWhenKeyIsKnown(keyInfo);
            // Row parsing depends on keyInfo for the key column index, data type and parent
            // designator kind.
            keyImportValueContainer = validateRows(dataTable, converter, keyInfo);
            // Runs last, so the cell count is only computed for data that already passed every
            // structural and key check.
            validateFilledCellCount(dataTable, keyInfo, out filledCells);
        }

        /// <summary>
        /// Checks, in order, the invoker, that the caller is a Renraro user with editor rights, the
        /// import roles, the number format, and the base feature name and its properties. It sets
        /// baseCFeature only after the name lookup succeeds.
        /// </summary>
        private static void validateFirst(ICache cache, Invoker invoker, ICommonUserInfo commonUserInfo, IImportStandardItemsSettings settings, out ICFeature baseCFeature)
        {
            // Forced is rejected outright, so the caller must pass a concrete invoker; the RestApi
            // flag tested below depends on that value.
            if (invoker == Invoker.Forced)
            {
                throw new PImportInternalException($"Invoker must be set to something different than '{Invoker.Forced}'");
            }
            if (!commonUserInfo.IsRenraroUser)
            {
                throw new PImportStdOnlyARenraroUserMayImportStandardItems("Only a Renraro User may import data to Standard Items");
            }
            // A Renraro user is expected to be an IUserExtended. The cast result is used without
            // a null check.
            var user = commonUserInfo as IUserExtended;
            if (!user.IsEditor)
            {
                throw new PImportARenraroUserMustBeEditorToRunImport($"User {user.UserId} must be an editor, i.e. have edit rights to at least one language and/or non-localizabled, in order to run the importer.");
            }
            // Role checks apply only when the invoker lacks the RestApi flag, so REST imports skip
            // both the ImportData and the ImportDataWithoutValidation checks.
            if (!invoker.HasFlag(Invoker.RestApi))
            {
                if (!user.Roles.ImportData.HasRole)
                {
                    throw new PImportUserMustHaveImportDataRoleToRunImport($"User {user.UserId} must have ImportData-Role in order to Import Data");
                }
                // A user without the ImportDataWithoutValidation role may still import, but not
                // with either of the two settings that create unknown selectables or skip freeform
                // feature validation.
                if (!user.Roles.ImportDataWithoutValidation.HasRole)
                {
                    if (settings.UnknownSelectableValueHandling == UnknownSelectableValueHandling.CreateUnknown)
                    {
                        throw new PImportUserMustHaveImportWithoutValidationRoleInOrderToCreateUnknownSelectables($"User {user.UserId} may not create unknown selectables without role 'Can import data without validation'.");
                    }
                    if (settings.ValidationViolationHandling == ValidationViolationHandling.ImportWithoutValidatingFreeformatFeatures)
                    {
                        throw new PImportUserMustHaveImportWithoutValidationRoleInOrderToImportWithoutFeatureValidation($"User {user.UserId} may not import without feature validation without role 'Can import data without validation'.");
                    }
                }
            }
            // A null NumberFormat skips this check. Otherwise each separator must be exactly one
            // character and the two must differ. For example, "," with "." passes, while "," with
            // "," or an empty decimal separator is rejected.
            if (settings.NumberFormat != null)
            {
                if (settings.NumberFormat.DecimalSeparator.Length != 1 || settings.NumberFormat.GroupSeparator.Length != 1)
                {
                    throw new PNumberFormatIsIllegal("Both decimal- and group-separator must be precisely one character");
                }
                if (settings.NumberFormat.DecimalSeparator == settings.NumberFormat.GroupSeparator)
                {
                    throw new PNumberFormatIsIllegal("Decimal- and group- separator must be two difference characters");
                }
            }


            // The name must be a clean column name, with no language, ID or comment marker
            // according to the message, and must not itself be the base-value designator.
            if (!settings.BaseFeatureName.IsCleanColumnName() || settings.BaseFeatureName.IsCleanBaseFeatureDesignator())
            {
                throw new PImportBaseFeatureNameMayNotHaveLanguageIdOrBeCommentedOut("The base feature may not hold neither a language, an ID, be commented out or hold the base feature-designator '_Value'.\r\n" +
                                                                                    $"Named supplied was '{settings.BaseFeatureName.OutputStringOrEmpty()}'");
            }
            // The setting may hold either a feature name or a feature ID; both forms resolve
            // through the same cache lookup.
            baseCFeature = cache.Features.GetCFeatureByNameOrId(settings.BaseFeatureName);
            if (baseCFeature == null)
            {
                throw new PImportStdBaseFeatureDoesNotExist("The feature which to import to does not exist. Name supplied was '" + settings.BaseFeatureName.OutputStringOrEmpty() + "'");
            }
            // Only selectable features can receive standard items; an explicit (free-value)
            // feature is rejected here.
            if (!baseCFeature.SelectValues)
            {
                throw new PImportStdBaseFeatureMustBeASelectable("The feature which to import to must be a selectable feature. '" + settings.BaseFeatureName + "' is explicit");
            }

            // A differing BaseFeatureID means the feature takes its values from another feature.
            // The message names that other feature, falling back to an empty string when it is not
            // in the cache.
            if (baseCFeature.ID != baseCFeature.BaseFeatureID)
            {
                var otherFeature = cache.Features.GetByID(baseCFeature.BaseFeatureID);
                throw new PImportStdBaseFeatureMayNotInheritItsValuesFromOtherFeature("The feature which to import to may not inherit its values from another feature (Identity inheritance).\r\n" +
                                                                                      "You might mean the base feature instead, here '" + (otherFeature?.Name).OutputStringOrEmpty() + "'");
            }
        }
        /// <summary>
        /// All column interpretation happens in the StandardColumnMappingContainer constructor;
        /// this method only builds the container and returns it.
        /// </summary>
        private static StandardColumnMappingContainer validateColumns(ICache cache, Invoker invoker, ICFeature baseCFeature,
                                                                      DataTable dataTable, ImportMappings importMappings)
        {
            var columnMappingContainer = new StandardColumnMappingContainer(dataTable, importMappings, baseCFeature, invoker, cache.Features);
            return columnMappingContainer;
        }
        /// <summary>
        /// Gathers the distinct languages used by the feature columns and compares them with the
        /// languages the caller may write to. It throws at the first language that is not allowed
        /// and reports the first column that uses it.
        /// </summary>
        private static void validateLanguages(ICache cache, Invoker invoker, StandardColumnMappingContainer columnMappingContainer, IUserExtended commonUserInfo, IImportStandardItemsSettings settings)
        {
            // Only Feature-type mappings are considered; parent, stage and other designator
            // columns carry no language.
            var featureColumnMappings = columnMappingContainer.Where(cm => cm.ColumnType == DataTableColumnType.Feature).ToList();
            // The distinct list ignores case, so columns tagged "en" and "EN" count as one
            // language.
            var languagesFromDataTable = featureColumnMappings
                .Where(cm => cm.IsFeature && hasValidLanguage(cm.FeatureNameLanguageExt))
                .Select(cm => cm.FeatureNameLanguageExt.Language).ToDistinctList(StringComparer.OrdinalIgnoreCase);
            // Columns whose language does not count (see hasValidLanguage) are gathered under the
            // marker "NoLanguage", which stands for non-localizable values and is matched against
            // the non-localizable edit right.
            if (featureColumnMappings.Any(cm => cm.IsFeature && !hasValidLanguage(cm.FeatureNameLanguageExt)))
            {
                languagesFromDataTable.Add("NoLanguage");
            }
            // REST imports are limited to the installation's active languages. All other imports
            // are limited to the languages the user may edit.
            var languageAccess = invoker.HasFlag(Invoker.RestApi) ? LanguageAccess.ActiveLanguages : LanguageAccess.UserLanguages;
            DistinctList<string> languagesWithAccessTo;
            switch (languageAccess)
            {
                case LanguageAccess.UserLanguages:
                    // Only languages the user can edit count. "NoLanguage" is added only when the
                    // user may edit non-localizable features.
                    languagesWithAccessTo = commonUserInfo.UserLanguages
                            .Where(ul => ul.CanEdit)
                            .Select(ul => ul.Language.Language).ToDistinctList(StringComparer.OrdinalIgnoreCase);
                    if (commonUserInfo.CanEditNonLocalizableFeatures)
                    {
                        languagesWithAccessTo.Add("NoLanguage");
                    }
                    break;
                case LanguageAccess.ActiveLanguages:
                    // REST imports may always write non-localizable values and the "IND" language,
                    // in addition to every active language code.
                    languagesWithAccessTo = new DistinctList<string>(cache.ActiveLanguages.Select(l => l.MSCodeXP), StringComparer.OrdinalIgnoreCase) { "NoLanguage", "IND" };
                    break;
                default:
                    throw new PImportInternalException($"Unknown {nameof(LanguageAccess)} '{languageAccess}'");
            }
            // The first disallowed language in table order decides the error, so fixing one column
            // may reveal the next offending language on the following run.
            var firstOffendingLanguage = languagesFromDataTable.FirstOrDefault(lit => !languagesWithAccessTo.Contains(lit));
            if (firstOffendingLanguage != null)
            {
                // Maps the offending language back to a column for the error position.
                // "NoLanguage" maps to the first column without a counted language; any other
                // language maps to the first column that has it, ignoring case.
                var firstColumnMappingUsingIt = firstOffendingLanguage == "NoLanguage"
                    ? featureColumnMappings.FirstOrDefault(cm => cm.IsFeature && !hasValidLanguage(cm.FeatureNameLanguageExt))
                    : featureColumnMappings.FirstOrDefault(cm => cm.IsFeature && hasValidLanguage(cm.FeatureNameLanguageExt) && isSameLanguage(cm.FeatureNameLanguageExt.Language, firstOffendingLanguage));
                // ColumnIndex is zero-based; the exceptions below receive columnNumber + 1 so the
                // reported column is one-based.
                var columnNumber = firstColumnMappingUsingIt.ColumnIndex.Value;
                var featureExt = firstColumnMappingUsingIt.FeatureNameLanguageExt;
                // In the message, the internal "NoLanguage" marker is shown to the user as
                // "Non-localizable".
                var languageWithAccessTo = string.Join(", ", languagesWithAccessTo.Select(l => l != "NoLanguage" ? l : "Non-localizable"));
                switch (languageAccess)
                {
                    case LanguageAccess.UserLanguages:
                        if (firstOffendingLanguage == "NoLanguage")
                        {
                            throw new PImportUserCantImportToLanguageWithoutAccessToIt($"Can't import to feature {featureExt.Name} since its values are treated as non-localizables and user '{commonUserInfo.UserId}' has not been given access to edit non-localizables", columnNumber + 1);
                        }
                        throw new PImportUserCantImportToLanguageWithoutAccessToIt($"Can't import to language '{featureExt.Language}' since the user '{commonUserInfo.UserId}' has not been given edit-access to it. Currently this user has edit access to the following languages: '{languageWithAccessTo}'.", columnNumber + 1);
                    case LanguageAccess.ActiveLanguages:
                        throw new PImportCantImportToLanguageThatIsNotActiveInstallation($"Can't import to language '{featureExt.Language}' for feature '{featureExt.Name}' since the language is not active in Renraro. Current active languages are: '{languageWithAccessTo}'.", columnNumber + 1);
                    default:
                        throw new PImportInternalException($"Unknown {nameof(LanguageAccess)} '{languageAccess}'");
                }
            }

            // Compares case-insensitively against the name from settings, not against the resolved
            // feature, so a base feature referenced by ID here does not match.
            bool isBaseFeature(FeatureNameLanguage featureNameLanguage)
            {
                return string.Equals(settings.BaseFeatureName, featureNameLanguage.Name, StringComparison.OrdinalIgnoreCase);
            }

            // A language counts only when the column has one and its feature is either not
            // selectable or is the base feature. For example, a column "Color" with language "en",
            // where Color is a selectable feature other than the base, is treated as "NoLanguage"
            // and needs the non-localizable edit right.
            bool hasValidLanguage(FeatureNameLanguage featureNameLanguage)
            {
                return featureNameLanguage.HasLanguage && (!cache.Features.GetCFeatureByNameOrId(featureNameLanguage.Name).SelectValues || isBaseFeature(featureNameLanguage));
            }

            bool isSameLanguage(string languageX, string languageY)
            {
                return string.Equals(languageX, languageY, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Resolves the key feature and checks its data type and restrictions, then finds the key
        /// column, the From and To parent designators and the stage column, and combines them into
        /// the KeyInfo used by the row pass.
        /// </summary>
        private static KeyInfo createStandardItemsKeyContainer(ICache cache, StandardColumnMappingContainer columnMappingContainer, ICFeature baseCFeature, IImportStandardItemsSettings settings, FeatureNameLanguageExt firstFeatureNameLanguageInDataTable)
        {
            FeatureNameLanguageExt keyFeatureNameLanguageExt = getKeyFeatureNameLanguageExt(cache, columnMappingContainer, settings.KeyColumnName, baseCFeature, firstFeatureNameLanguageInDataTable, out ICFeature keyCFeature);
            // Keys using an ID designator skip the data type check, since rows then carry IDs
            // rather than values of the feature's type.
            if (!keyFeatureNameLanguageExt.HasIdDesignator && !DataTypeSupportedUtil.IsStandardSupportedKeyDataType(keyCFeature.DataType))
            {
                throw new PImportFeatureOfDataTypeCannotBeUsedAsKey($"The Key Feature '{keyFeatureNameLanguageExt.Name}' is of datatype {keyCFeature.DataType} which is not allowed.\r\n" +
                                                                   "It must be one of these " + string.Join(", ", DataTypeSupportedUtil.GetStandardSupportedKeyDataTypes()));
            }
            // Only the base feature may be a selectable, multi-value or inheritable key. A linked
            // key must be a plain single value so that each row maps to one item.
            if (!keyFeatureNameLanguageExt.IsBaseFeature)
            {
                if (keyCFeature.SelectValues)
                {
                    throw new PImportKeyFeatureSpecifiedMayNotBeSelectable($"Key Feature '{keyFeatureNameLanguageExt.Name}' may not be a selectable unless it is base feature, that is, the feature imported to.");
                }
                if (keyCFeature.MultiValues)
                {
                    throw new PImportKeyFeatureSpecifiedMayNotBeAMultiValue($"Key Feature '{keyFeatureNameLanguageExt.Name}' may not be a multi value unless it is base feature, that is, the feature imported to.");
                }
                if (keyCFeature.Inheritable)
                {
                    throw new PImportKeyFeatureSpecifiedMayNotBeInheritable($"Key Feature '{keyFeatureNameLanguageExt.Name}' may not be inheritable unless it is base feature, that is, the feature imported to.");
                }
            }
            ColumnMapping keyFeatureColumnMapping = getKeyFeatureColumnIndex(columnMappingContainer, keyFeatureNameLanguageExt, keyCFeature);
            // The From designator is checked against the key and base feature before the To
            // designator is read, and the pairing rule between the two is checked last.
            KeyParentInfo keyParentInfo = getKeyParentInfo(columnMappingContainer, ParentFromOrToKind.From);
            throwIfKeyParentInfoIsInvalid(keyParentInfo, baseCFeature, keyFeatureColumnMapping);
            KeyParentInfo keyToParentInfo = getKeyParentInfo(columnMappingContainer, ParentFromOrToKind.To);
            throwIfKeyParentInfosDoNotCombine(keyParentInfo, keyToParentInfo);

            List<ColumnMapping> featureColumnMappings = columnMappingContainer.GetColumnMappingsFromColumnType(DataTableColumnType.Feature);
            // Collects the feature columns whose feature is staged (StageType greater than zero),
            // which includes the base feature when it is staged.
            List<ColumnMapping> stageFeatureColumnMappings = featureColumnMappings
                                                             .Where(fcm => cache.Features.GetCFeatureByNameOrId(fcm.FeatureNameLanguageExt.Name).StageType > 0)
                                                             .ToList();
            List<ICFeature> stageFeatures = stageFeatureColumnMappings.Select(cm => cache.Features.GetCFeatureByNameOrId(cm.FeatureNameLanguageExt.Name)).Where(cf => cf.StageType > 0).ToList();
            // Every staged feature other than the base feature leads to the exception at the check
            // further down.
            List<ICFeature> stageFeaturesExceptBaseFeature = stageFeatures.Where(c => c.ID != baseCFeature.ID).ToList();
            // These are columns that represent the stage feature itself, not staged features. A
            // mapping without a FeatureNameLanguageExt counts as no match, and at most one such
            // column is allowed.
            List<ColumnMapping> stageColumnMappings = featureColumnMappings.Where(cm => cm.FeatureNameLanguageExt?.IsStageFeature ?? false).ToList();
            if (stageColumnMappings.Count > 1)
            {
                throw new PImportStageFeatureColumnAddedMoreThanOnce("Column representing stage-feature is added more than once");
            }
            var stageColumnMapping = stageColumnMappings.FirstOrDefault();
            // Applies only when the base feature is staged. Any supplied stage column must pass
            // throwIfInvalidStageFeature, and unless the key is the base feature by ID, a stage
            // column is required.
            if (baseCFeature.StageType > 0)
            {
                var suppliedCFeature = stageColumnMapping != null ? cache.Features.GetCFeatureByNameOrId(stageColumnMapping.FeatureNameLanguageExt.Name) : null;
                if (suppliedCFeature != null)
                {
                    throwIfInvalidStageFeature(suppliedCFeature);
                }
                // True only for a base-feature key with an ID designator, which identifies items
                // directly without needing the stage.
                bool isIdType = keyFeatureNameLanguageExt.IsBaseFeature && keyFeatureNameLanguageExt.HasIdDesignator;
                if (!isIdType)
                {
                    if (stageColumnMapping == null)
                    {

                        throw new PImportWhenImportingToAStagedFeatureStageColumnMustBeSupplied("When importing to a staged base-feature, here " + baseCFeature.Name + ", it must either be done by using item ids or by using another key supplied by a column representing the stage feature, in this case " + getStageFeatureName(cache, baseCFeature) + ".");
                    }
                }

            }


            // Only the first offending staged feature is named; any others surface on later runs.
            if (stageFeaturesExceptBaseFeature.Count > 0)
            {
                var feature = stageFeaturesExceptBaseFeature.First();
                throw new PImportCantImportToStagedFeatureExceptWhenBaseFeature("The feature " + feature.Name + " cannot be imported to, since it is staged (stage-feature: " + getStageFeatureName(cache, feature) + "). Staged features must be base-features in order to be imported to.");
            }
            // When there is no stage column, both StageInfo arguments are null.
            StageInfo stageInfo2 = new StageInfo(stageColumnMapping?.FeatureNameLanguageExt, stageColumnMapping?.ColumnIndex);
            KeyInfo keyInfo = new KeyInfo(keyFeatureNameLanguageExt, keyCFeature.DataType, keyFeatureColumnMapping.ColumnIndex.Value, keyParentInfo, keyToParentInfo, stageInfo2);
            return keyInfo;
        }
        /// <summary>
        /// Throws in two cases: a To designator is present without a From designator, or both are
        /// present but of different kinds. Column positions in the exceptions are one-based.
        /// </summary>
        private static void throwIfKeyParentInfosDoNotCombine(KeyParentInfo keyParentInfo, KeyParentInfo keyToParentInfo)
        {
            if (!keyParentInfo.HasAnyParentDesignator && keyToParentInfo.HasAnyParentDesignator)
            {
                throw new PImportToParentDesignatorMayNotBeUsedWithoutParentDesignator("A ToParent-Designator may not be specified without having a Parent-designator",
                                                                                       keyToParentInfo.ParentDesignatorColumnIndex + 1);
            }
            if (keyToParentInfo.HasAnyParentDesignator && keyParentInfo.ParentDesignatorKind != keyToParentInfo.ParentDesignatorKind)
            {
                throw new PImportToParentDesignatorsMustMatchWhenParentToSpecified("When To Parent-designator is used it must matche Parent-Designator. " +
                                                                                   $"Parent-Designator is {keyParentInfo.ParentDesignatorKind} while ToParent-designator is {keyToParentInfo.ParentDesignatorKind}.",
                                                                                   keyParentInfo.ParentDesignatorColumnIndex + 1, keyToParentInfo.ParentDesignatorColumnIndex + 1);
            }
        }
        /// <summary>
        /// Allows at most one designator column for the given direction; two or more throw, naming
        /// all of them and reporting the positions of the first two. With no column, the result is
        /// NoDesignator with direction From and no column index, whichever direction was asked for;
        /// with exactly one column, its kind and index are taken from it.
        /// </summary>
        private static KeyParentInfo getKeyParentInfo(StandardColumnMappingContainer columnMappingContainer, ParentFromOrToKind parentFromOrToKind)
        {
            var dataTableColumnTypes = GetAllPossibleDataTableColumnTypesFromParentFromOrToKind(parentFromOrToKind);
            List<ColumnMapping> columnMappings = columnMappingContainer.GetColumnMappingsFromColumnTypes(dataTableColumnTypes);
            KeyParentInfo keyParentInfo;
            if (columnMappings.Count > 1)
            {
                string fromOrTo = parentFromOrToKind == ParentFromOrToKind.From ? "Parent" : "ToParent";
                var columnMappingDesignators = columnMappings.Select(cm => cm.ColumnName).ToList();
                var optionalMessageToTheUser = "It is not allowed to use more than one way of appointing a " + fromOrTo + ". The following were found: " + string.Join(", ", columnMappingDesignators);
                throw new PImportNotAllowedToUseMultipleParentDesignators(optionalMessageToTheUser, columnMappings.First().ColumnIndex.Value + 1,
                                                                          columnMappings.Skip(1).First().ColumnIndex.Value + 1);
            }
            if (columnMappings.Count == 0)
            {
                keyParentInfo = new KeyParentInfo(ParentDesignatorKind.NoDesignator, ParentFromOrToKind.From, null);
            }
            else
            {
                keyParentInfo = getKeyParentInfoFromColumnMapping(columnMappings.Single());
            }
            return keyParentInfo;
        }
        /// <summary>
        /// The From direction accepts the ParentPath, Parent and ParentId column types; the To
        /// direction accepts only ToParentPath. Any other enum value throws.
        /// </summary>
        public static List<DataTableColumnType> GetAllPossibleDataTableColumnTypesFromParentFromOrToKind(ParentFromOrToKind parentFromOrToKind)
        {
            List<DataTableColumnType> columnTypes;
            switch (parentFromOrToKind)
            {
                case ParentFromOrToKind.From:
                    columnTypes = new List<DataTableColumnType> { DataTableColumnType.ParentPath, DataTableColumnType.Parent, DataTableColumnType.ParentId };
                    break;
                case ParentFromOrToKind.To:
                    columnTypes = new List<DataTableColumnType> { DataTableColumnType.ToParentPath };
                    break;
                default:
                    throw new Exception($"Unknown {nameof(ParentFromOrToKind)} '{parentFromOrToKind}'");
            }
            return columnTypes;
        }
        /// <summary>
        /// Applies only when a From designator exists. In that case the key may not use the Id
        /// designator, and the base feature must allow hierarchy and must not be binary. The
        /// designator's column is reported one-based.
        /// </summary>
        private static void throwIfKeyParentInfoIsInvalid(KeyParentInfo keyParentInfo, ICFeature baseCFeature, ColumnMapping keyColumnMapping)
        {
            if (keyParentInfo.ParentDesignatorKind != ParentDesignatorKind.NoDesignator)
            {
                var designatorIndex = keyParentInfo.ParentDesignatorColumnIndex;
                if (keyColumnMapping.FeatureNameLanguageExt.IdDesignator == IdDesignator.Id)
                {
                    throw new PImportNotAllowedToUseParentPathWhenKeyIsBaseValueById("It is not allowed to use a parent designator when specifying the Key by Id", designatorIndex + 1);
                }
                if (!baseCFeature.AllowHierarchy)
                {
                    throw new PImportNotAllowedToUseParentPathWhenBaseFeatureIsNotHierarchical("It is not allowed to use a parent designator when importing items of type '"+ baseCFeature.Name + "', since this feature does not allow hierarchy", designatorIndex + 1);
                }
                if (baseCFeature.IsBinary())
                {
                    throw new PImportNotAllowedToUseParentPathWhenBaseFeatureIsBinary("It is not allowed to use a parent designator when importing items of type '" +  baseCFeature.Name + "', since this feature is Binary", designatorIndex + 1);
                }
            }
        }
        /// <summary>
        /// Looks up the feature whose ID is StageType. For example, StageType 42 with no such
        /// feature in the cache yields "(id: 42)".
        /// </summary>
        private static string getStageFeatureName(ICache cache, ICFeature feature)
        {
            ICFeature stage = cache.Features.GetByID(feature.StageType);
            string stageFeatureName = stage?.Name ?? $"(id: {feature.StageType})";
            return stageFeatureName;
        }

        /// <summary>
        /// A stage feature must have the Select data type and be selectable, flat, non-localizable
        /// and single-valued. The checks run in that order and only the first violation is
        /// reported.
        /// </summary>
        private static void throwIfInvalidStageFeature(ICFeature stageFeature)
        {
            if (stageFeature.DataType != DataType.Select)
            {
                throw new PImportInvalidStageFeature($"Stage feature {stageFeature.Name} must be of type {DataType.Select}");
            }

            if (!stageFeature.SelectValues)
            {
                throw new PImportInvalidStageFeature($"Stage feature {stageFeature.Name} must be selectable");
            }

            if (stageFeature.AllowHierarchy)
            {
                throw new PImportInvalidStageFeature($"Stage feature {stageFeature.Name} may not allow hierarchy");
            }

            if (stageFeature.LocalizableValues)
            {
                throw new PImportInvalidStageFeature($"Stage feature {stageFeature.Name} may not be localizable");
            }

            if (stageFeature.MultiValues)
            {
                throw new PImportInvalidStageFeature($"Stage feature {stageFeature.Name} may not be multi value");
            }
        }

        /// <summary>
        /// Copies the designator kind, the From or To direction and the column index from the one
        /// mapping that getKeyParentInfo found.
        /// </summary>
        private static KeyParentInfo getKeyParentInfoFromColumnMapping(ColumnMapping parentColumnMapping)
        {
            var keyParentInfo = new KeyParentInfo(parentColumnMapping.GetParentDesignatorKind, parentColumnMapping.GetParentFromAndToKind, parentColumnMapping.ColumnIndex);
            return keyParentInfo;
        }

        /// <summary>
        /// Takes one of three paths. With an empty key name, the first feature column becomes the
        /// key. With auto-created mappings, the name is parsed and its variant spellings are looked
        /// up among the columns. With explicit mappings, the name must be a header mapped to a
        /// feature. keyCFeature is assigned on every path that returns.
        /// </summary>
        private static FeatureNameLanguageExt getKeyFeatureNameLanguageExt(ICache cache, StandardColumnMappingContainer columnMappingContainer, KeyColumnName keyColumnName, ICFeature baseCFeature, FeatureNameLanguageExt firstFeatureNameLanguageInDataTable, out ICFeature keyCFeature)
        {
            FeatureNameLanguageExt keyFeatureNameLanguageExt;
            if (keyColumnName.IsEmpty)
            {
                // No feature column in the table means no default key can be chosen.
                if (firstFeatureNameLanguageInDataTable == null)
                {
                    throw new PImportNoSuitableColumnCanBeFoundInDataTableToUseAsKey("There is no column in supplied data that can be used as key column");
                }
                KeyFeatureColumn keyFeatureColumn = new KeyFeatureColumn(firstFeatureNameLanguageInDataTable.ToImportColumnString(), firstFeatureNameLanguageInDataTable);
                keyCFeature = cache.Features.GetCFeatureByNameOrId(keyFeatureColumn.FeatureNameOrId);
                if (keyCFeature == null)
                {
                    throw new PImportKeyFeatureFoundInFirstColumnDoesNotExist("Key feature found in first column '" + keyFeatureColumn.FeatureNameOrId + "' does not exist in Renraro");
                }
                // The kind is BaseFeature when the first column's feature is the base feature,
                // otherwise LinkedFeature. The comment kind is always set to NotCommentedOut.
                FeatureNameLanguageKind featureNameLanguageKind = baseCFeature.ID == keyCFeature.ID ? FeatureNameLanguageKind.BaseFeature : FeatureNameLanguageKind.LinkedFeature;
                keyFeatureNameLanguageExt = new FeatureNameLanguageExt(keyCFeature.Name, keyFeatureColumn.Language, featureNameLanguageKind, keyFeatureColumn.IdDesignator, CommentKind.NotCommentedOut, ValidateKind.ValidateAgainstValues);
            }
            else
            {
                // For auto-created mappings, the key name must not be commented out. Unless it is
                // the base-value designator, it must also not be a parent or other import
                // designator, and must be a valid feature name or ID.
                if (columnMappingContainer.MappingsAutoCreated)
                {
                    if (keyColumnName.IsComment)
                    {
                        throw new PImportKeyFeatureMayNotBeCommentedOut("Key Feature Column specified may not be commented out");
                    }
                    if (!keyColumnName.IsBaseFeatureDesignator)
                    {
                        if (keyColumnName.IsAnyImportDesignator)
                        {
                            throw new PImportKeyFeatureMayNotBeADesignator("Key Feature Column specified may not be any parent-designator");
                        }
                        if (!keyColumnName.IsValidFeatureName)
                        {
                            throw new PImportKeyFeatureMustContainFeatureNameOrId("Key Feature Column specified must be a feature name or id or the base-value designator");
                        }
                    }
                    keyFeatureNameLanguageExt = FeatureNameLanguageUtil.CreateFeatureNameLanguageFromColumnName(cache.Features, keyColumnName.Name, baseCFeature.Name,
                                                                                                     FeatureIdConversion.LocalizableAlwaysFeatureId);
                    keyCFeature = cache.Features.GetCFeatureByNameOrId(keyFeatureNameLanguageExt.Name);
                    if (keyCFeature == null)
                    {
                        throw new PImportFeatureSpecifiedAsKeyColumnNameDoesNotExist($"Cannot find feature for KeyColumnName '{keyColumnName}'");
                    }
                    // Tries each candidate spelling in turn and keeps the first that matches a
                    // column. The matched column's FeatureNameLanguageExt then replaces the parsed
                    // one, so later steps use the form that is actually in the table.
                    List<string> columnNamesToTryToFindInDataTable = getColumnNamesToTryToFindInDataTable(keyFeatureNameLanguageExt, keyCFeature, baseCFeature);
                    var columnMappingFound = columnNamesToTryToFindInDataTable.Select(cn => columnMappingContainer.GetColumnMappingFromColumnName(cn, BehaviorIfNotFound.ReturnNull)).FirstOrDefault(cm => cm != null);
                    if (columnMappingFound == null)
                    {
                        throw new PImportCantFindColumnContainingKeys("Error finding Column holding Key Column. Column names looked for were: " +
                                                                      string.Join(", ", columnNamesToTryToFindInDataTable.Select(t => $"'{t}'")) + ".");
                    }
                    keyFeatureNameLanguageExt = columnMappingFound.FeatureNameLanguageExt;
                }
                else
                {
                    // Here the key name is matched against the mapping headers, not parsed as a
                    // feature name; the mapping must target a feature.
                    ColumnMapping columnMapping = columnMappingContainer.GetColumnMappingFromColumnName(keyColumnName.Name, BehaviorIfNotFound.ReturnNull);
                    if (columnMapping == null)
                    {
                        throw new PImportKeyFeatureColumnDoesNotExistAsExcelHeaderInMappings($"Key Column Name '{keyColumnName}' does not exist as Excel Header in supplied mappings", keyColumnName);
                    }
                    if (!columnMapping.IsFeature)
                    {
                        throw new PImportKeyFeatureColumnMustBeMappedToAFeature($"Key Column Name '{keyColumnName}' must be mapped to a feature. Current is mapped to {columnMapping.ColumnType}.", keyColumnName);
                    }
                    keyCFeature = cache.Features.GetCFeatureByNameOrId(columnMapping.FeatureNameLanguageExt.Name);
                    keyFeatureNameLanguageExt = columnMapping.FeatureNameLanguageExt;
                }
            }
            return keyFeatureNameLanguageExt;
        }
        /// <summary>
        /// Builds the candidate spellings in order: the key as given, then with name and ID
        /// swapped, then the base-value designator if the key is the base feature. For example, a
        /// base key "Size" with ID 17 tries Size, then 17, then the designator, each keeping the
        /// key's language, ID designator and comment kind.
        /// </summary>
        private static List<string> getColumnNamesToTryToFindInDataTable(FeatureNameLanguageExt keyFeatureNameLanguageExt, ICFeature keyCFeature, ICFeature baseCFeature)
        {
            List<FeatureNameLanguageExt> featureNameLanguageExts = new List<FeatureNameLanguageExt>
            {
                keyFeatureNameLanguageExt,
                getAlternativelyKeySwitchingToOrFromDigits(keyFeatureNameLanguageExt, keyCFeature)
            };
            if (keyCFeature.ID == baseCFeature.ID)
            {
                featureNameLanguageExts.Add(getAlternativelyKeyUsingBaseValueDesignator(keyFeatureNameLanguageExt));
            }
            List<string> columnNamesToTryToFindInDataTable = featureNameLanguageExts.Select(fnl => fnl.ToImportColumnString()).ToList();
            return columnNamesToTryToFindInDataTable;
        }
        /// <summary>
        /// Looks up the mapping by the key's exact form first, then by its name-or-ID swapped form,
        /// and returns the mapping, whose ColumnIndex becomes the KeyInfo column.
        /// </summary>
        private static ColumnMapping getKeyFeatureColumnIndex(StandardColumnMappingContainer columnMappingContainer, FeatureNameLanguageExt keyFeatureNameLanguage, ICFeature keyFeature)
        {
            ColumnMapping columnMapping = columnMappingContainer.GetColumnMappingFromFeatureNameLanguageExt(keyFeatureNameLanguage, BehaviorIfNotFound.ThrowException);
            FeatureNameLanguageExt alternativeKeyFeatureNameLanguage = null;
            if (columnMapping == null)
            {
                alternativeKeyFeatureNameLanguage = getAlternativelyKeySwitchingToOrFromDigits(keyFeatureNameLanguage, keyFeature);
                columnMapping = columnMappingContainer.GetColumnMappingFromFeatureNameLanguageExt(alternativeKeyFeatureNameLanguage, BehaviorIfNotFound.ThrowException);
            }
            if (columnMapping == null)
            {
                throw new PImportCantFindColumnContainingKeys($"Error finding Column holding Key Feature. Looking for column named either '{keyFeatureNameLanguage}' or '{alternativeKeyFeatureNameLanguage}'.");
            }
            return columnMapping;
        }
        /// <summary>
        /// A name made only of digits is switched to the feature's name; any other name is switched
        /// to the feature ID as text. For example, "17" becomes "Size" and "Size" becomes "17".
        /// Language, kind, ID designator and comment kind are kept, and validation is set to
        /// ValidateAgainstValues.
        /// </summary>
        private static FeatureNameLanguageExt getAlternativelyKeySwitchingToOrFromDigits(FeatureNameLanguageExt keyFeatureNameLanguageExt, ICFeature keyFeature)
        {
            var alternativeKeyFeatureNameLanguageExt = keyFeatureNameLanguageExt.Name.IsDigitsOnly()
                                                           ? new FeatureNameLanguageExt(keyFeature.Name, keyFeatureNameLanguageExt.Language, keyFeatureNameLanguageExt.FeatureNameLanguageKind, keyFeatureNameLanguageExt.IdDesignator, keyFeatureNameLanguageExt.CommentKind, ValidateKind.ValidateAgainstValues)
                                                           : new FeatureNameLanguageExt($"{keyFeature.ID}", keyFeatureNameLanguageExt.Language, keyFeatureNameLanguageExt.FeatureNameLanguageKind, keyFeatureNameLanguageExt.IdDesignator, keyFeatureNameLanguageExt.CommentKind, ValidateKind.ValidateAgainstValues);
            return alternativeKeyFeatureNameLanguageExt;
        }
        /// <summary>
        /// Keeps every property of the key except the name, which becomes the base-value
        /// designator, so a column headed that way is recognised as the key.
        /// </summary>
        private static FeatureNameLanguageExt getAlternativelyKeyUsingBaseValueDesignator(FeatureNameLanguageExt keyFeatureNameLanguageExt)
        {
            var alternativeKeyFeatureNameLanguageExt =
                new FeatureNameLanguageExt(CommonImportExportConstants.BaseFeatureDesignator, keyFeatureNameLanguageExt.Language, keyFeatureNameLanguageExt.FeatureNameLanguageKind, keyFeatureNameLanguageExt.IdDesignator, keyFeatureNameLanguageExt.CommentKind, ValidateKind.ValidateAgainstValues);
            return alternativeKeyFeatureNameLanguageExt;
        }
        /// <summary>
        /// Makes one pass over the rows according to the From designator kind. For each row it
        /// builds the value that identifies an item, rejects any repeat, and stores it. The
        /// comparer is built from the key data type and compares hierarchy too. Row numbers start
        /// at 1 and increase once per data row.
        /// </summary>
        private static KeyImportValueContainer validateRows(DataTable dataTable, ICommonTypesConverter converter, KeyInfo keyInfo)
        {
            KeyImportValueContainer currentKeyImportValueContainer = new KeyImportValueContainer(keyInfo, new SelectableImportValueEqualityComparer(keyInfo.DataType, HierarchyBehaviorCompare.CompareHierarchy));
            int rowNumber = 1;
            switch (keyInfo.ParentInfo.ParentDesignatorKind)
            {
                case ParentDesignatorKind.NoDesignator:
                    // With no parent designator, the key alone must be unique. For example, if
                    // rows 2 and 5 hold the same key, the exception reports row 2, the stored
                    // value's row, and row 5, the current one.
                    foreach (DataRow row in dataTable.Rows.Cast<DataRow>())
                    {
                        var keyImportValue = StandardItemsKeyHelper.GetKeyAsImportValueFromDataRow(row, keyInfo, converter, rowNumber, out LookupKind _);
                        ImportValue existingKeyImportValue = currentKeyImportValueContainer.GetImportValueIfItAlreadyHasBeenAdded(keyImportValue);
                        if (existingKeyImportValue != null)
                        {
                            throw new PImportDuplicateKeyInImportedData("The keys identifying each item are not unique for all rows." +
                                                                        $"Value {existingKeyImportValue.ToDisplay(Quotes.Double)} exists at least twice", existingKeyImportValue.Cell.RowNo, rowNumber, keyImportValue);
                        }
                        currentKeyImportValueContainer.StoreKeyImportValue(keyImportValue);
                        rowNumber++;
                    }
                    break;
                // The full hierarchical path built from the row must be unique, so equal keys
                // under different paths are allowed.
                case ParentDesignatorKind.HierarchyPathByKey:
                    foreach (DataRow row in dataTable.Rows.Cast<DataRow>())
                    {
                        ImportValue fromHierarchicalImportValue = StandardItemsKeyHelper.GetFullPathHierarchicalImportValueFromDataRow(row, keyInfo, ParentFromOrToKind.From, converter, rowNumber);
                        ImportValue existingHierarchyImportValue = currentKeyImportValueContainer.GetImportValueIfItAlreadyHasBeenAdded(fromHierarchicalImportValue);
                        if (existingHierarchyImportValue != null)
                        {
                            throw new PImportDuplicateKeyInImportedData("The combined keys and parent paths identifying each item are not unique for all rows. " +
                                                                        $"Combined value {existingHierarchyImportValue.ToDisplay(Quotes.Double)} exists at least twice", existingHierarchyImportValue.Cell.RowNo, rowNumber, fromHierarchicalImportValue);
                        }
                        currentKeyImportValueContainer.StoreHierarchicalImportValue(fromHierarchicalImportValue);
                        rowNumber++;
                    }
                    break;
                // The parent key path combined with the row's key must be unique.
                case ParentDesignatorKind.ParentPathByKey:
                    foreach (DataRow row in dataTable.Rows.Cast<DataRow>())
                    {
                        ImportValue parentKeyPathHierarchicalImportValue = StandardItemsKeyHelper.GetParentKeyPathHierarchicalImportValueFromDataRow(row, keyInfo, ParentFromOrToKind.From, converter, rowNumber);
                        ImportValue existingHierarchyImportValue = currentKeyImportValueContainer.GetImportValueIfItAlreadyHasBeenAdded(parentKeyPathHierarchicalImportValue);
                        if (existingHierarchyImportValue != null)
                        {
                            throw new PImportDuplicateKeyInImportedData(
                                "The combined parents and keys identifying each item are not unique for all rows. " +
                                $"Combined value {existingHierarchyImportValue.ToDisplay(Quotes.Double)} exists at least twice", existingHierarchyImportValue.Cell.RowNo, rowNumber, parentKeyPathHierarchicalImportValue);
                        }
                        currentKeyImportValueContainer.StoreHierarchicalImportValue(parentKeyPathHierarchicalImportValue);
                        rowNumber++;
                    }
                    break;
                // A missing parent ID becomes 0, meaning root. The pair of parent ID and key must
                // be unique, so the same key may appear under different parents.
                case ParentDesignatorKind.ParentIdAndKey:
                    foreach (DataRow row in dataTable.Rows.Cast<DataRow>())
                    {
                        ImportValue keyImportValue = StandardItemsKeyHelper.GetKeyAsImportValueFromDataRow(row, keyInfo, converter, rowNumber, out LookupKind _);
                        ImportValue parentIdNullable = StandardItemsKeyHelper.GetParentIdFromDataRow(row, keyInfo, ParentFromOrToKind.From, converter, rowNumber);
                        var parentId = parentIdNullable?.ParentId ?? 0;
                        ImportValue existingKeyImportValue = currentKeyImportValueContainer.GetImportValueIfItAlreadyHasBeenAdded(parentId, keyImportValue);
                        if (existingKeyImportValue != null)
                        {
                            throw new PImportDuplicateKeyInImportedData("The parent id and key identifying each item are not unique for all rows. "
                                                                        + $"ParentId {parentId}{(parentId == 0 ? " (root)" : "")} and the key {existingKeyImportValue.ToDisplay(Quotes.Double)} exists at least twice", existingKeyImportValue.Cell.RowNo, rowNumber, keyImportValue);
                        }
                        currentKeyImportValueContainer.StoreParentIdAndKeyImportValue(parentId, keyImportValue);
                        rowNumber++;
                    }
                    break;
                default:
                    throw new Exception($"Unknown {nameof(ParentDesignatorKind)} '{keyInfo.ParentInfo.ParentDesignatorKind}'");
            }
            // The To designators get a second pass with row numbering restarted at 1, so rows line
            // up with the first pass. These values are stored without a duplicate check.
            if (keyInfo.HasTwoParentDesignators)
            {
                rowNumber = 1;
                foreach (DataRow row in dataTable.Rows.Cast<DataRow>())
                {
                    switch (keyInfo.ToParentInfo.ParentDesignatorKind)
                    {
                        case ParentDesignatorKind.HierarchyPathByKey:
                            ImportValue hierarchicalImportValue = StandardItemsKeyHelper.GetFullPathHierarchicalImportValueFromDataRow(row, keyInfo, ParentFromOrToKind.To, converter, rowNumber);
                            currentKeyImportValueContainer.StoreHierarchicalImportValue(hierarchicalImportValue);
                            rowNumber++;
                            break;
                        case ParentDesignatorKind.ParentPathByKey:
                            throw new NotImplementedException($"{nameof(ParentDesignatorKind)} '{keyInfo.ToParentInfo.ParentDesignatorKind}' not implemented");
                        case ParentDesignatorKind.ParentIdAndKey:
                            throw new NotImplementedException($"{nameof(ParentDesignatorKind)} '{keyInfo.ToParentInfo.ParentDesignatorKind}' not implemented");
                        case ParentDesignatorKind.NoDesignator:
                        default:
                            throw new Exception($"Unknown {nameof(ParentDesignatorKind)} '{keyInfo.ParentInfo.ParentDesignatorKind}'");
                    }
                }
            }
            return currentKeyImportValueContainer;
        }
        /// <summary>
        /// Counts the cells that are not DBNull, skipping columns whose names mark them as comments
        /// as well as the key column, and throws when the count exceeds the configured maximum. For
        /// example, 10 rows with a key column, one comment column and one fully filled feature
        /// column give 10.
        /// </summary>
        private static void validateFilledCellCount(DataTable dataTable, KeyInfo keyInfo, out int filledCells)
        {
            filledCells = 0;
            // Tracks the zero-based position of the current column so it can be compared with
            // keyInfo.ColumnIndex.
            int keyFeatureColumnIndex = 0;
            foreach (DataColumn column in dataTable.Columns.Cast<DataColumn>())
            {
                var isComment = column.ColumnName.IsComment();
                var isKeyColumn = keyInfo.ColumnIndex == keyFeatureColumnIndex;
                if (!isComment && !isKeyColumn)
                {
                    foreach (DataRow dataRow in dataTable.Rows.Cast<DataRow>())
                    {
                        // Only DBNull counts as empty, so a cell holding an empty string is still
                        // counted as filled.
                        if (dataRow[column] != DBNull.Value)
                        {
                            filledCells++;
                        }
                    }
                }
                keyFeatureColumnIndex++;
            }

            // The limit is read for the Cmdm repository at the moment of the check, not taken from
            // the import settings.
            var maxCells = CommonLimits.GetMax(Repository.Cmdm, MaxKind.ImporterMaxFilledCellsPerImport);

            if (filledCells > maxCells)
            {
                throw new PImportTooManyNonEmptyDataCells($"Too many data cells are filled out. Max allowed is {maxCells}. " +
                                                          $"Supplied data has {filledCells} filled out cells.\r\n" +
                                                          $"Please reduce size of DataTable/Excel-sheet");
            }
        }

        /// <summary>
        /// Selects which set of languages an import is checked against: the user's editable
        /// languages, or the installation's active languages for REST imports.
        /// </summary>
        private enum LanguageAccess
        {
            UserLanguages,
            ActiveLanguages
        }
    }
}
