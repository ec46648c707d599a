/*
 * Turns ID keys into user-facing text in a chosen language and fills named placeholders from
 * arguments. The English texts are read once from the embedded en.json into TEXTS. Other languages
 * are read from their embedded JSON files on first use and kept in a static cache, one entry per
 * language key. TEXT hands the English text to processText. processText checks the argument count
 * against the English placeholders, makes sure the cache holds the requested or thread UI
 * language, and returns the localized template (else the English one), with placeholders filled by
 * addParameters. Both loaders build ID member names by joining nested JSON property names with
 * "_", and one lock guards the shared cache and the recorded culture.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace Renraro.Localization
{
    /// <summary>
    /// Every member is static, so all callers in the process share one language cache, one recorded
    /// thread culture and one TEXTS map. Nothing is kept per instance, and a language loaded for
    /// one caller is served to all others that ask with the same key.
    /// </summary>
    public class LOC
    {
        /// <summary>
        /// Each member name is a lookup key. A JSON leaf is matched to it by joining the names of
        /// its enclosing properties with "_", outermost first, and comparing the result
        /// case-sensitively. No member has an explicit value, so each number is the member's
        /// declaration position counted from 0, and inserting a member shifts every later number.
        /// In a language file, Enum.TryParse also accepts a bare numeric key such as "0", which
        /// maps to the member at that position.
        /// </summary>
        public enum ID {
            /// <summary>
            /// TEXT throws for any member whose English text is missing or blank in en.json, even
            /// when a language file holds a translation for it. The English leaf for this member
            /// may sit at ActionExecuteInContext → Action or under one property named
            /// "ActionExecuteInContext_Action", since both flatten to the same name.
            /// </summary>
            ActionExecuteInContext_Action,
            ActionExecuteInContext_AllNoOfRowsInGrid,
            ActionExecuteInContext_ExecuteAction,
            ActionExecuteInContext_NoItemSelected,
            ActionExecuteInContext_NoItemSelectedChooseAllItemsInGridOrGoBackAndSelectSomeItems,
            ActionExecuteInContext_SelectedItem,
            ActionExecuteInContext_SelectedNoOfItems,
            /// <summary>
            /// Different nestings that flatten to the same name collide. If en.json held both
            /// Actions → Excel → ToManyColumns and Actions → Excel_ToManyColumns, LoadDefaultTexts
            /// would throw its duplicate-key error. A language file with the same pair keeps
            /// whichever leaf it reads first and ignores the other.
            /// </summary>
            Actions_ActionCopyDefaultName,
            Actions_Actions,
            Actions_CopyingActions,
            Actions_DeleteActionWarning,
            Actions_DeletingActions,
            Actions_Excel_ToManyColumns,
            Actions_Excel_ToManyRows,
            Actions_Excel_UnableToReadImportFile,
            Actions_Excel_WrongIndexSheetSelection,
            Actions_MaximumNumberOfRowsExceededUseTheMaxRowLimitParameterToIncreaseTheRowLimit,
            Actions_Menu_Actions,
            Actions_Menu_CopyActions,
            Actions_Menu_DeleteActions,
            Actions_Menu_ExecuteAction,
            Actions_Menu_ExecuteActionInContext,
            Actions_Menu_ExportActions,
            Actions_NotLicensedOrInstalled,
            Actions_NotUpdated,
            Actions_OneOrMoreParametersOrMappingsDoNotHaveAParentItemWithACommand,
            Actions_Task_TaskOperationIdNotFound,
            Actions_Task_TheTaskDidNotCompleteSuccessfully,
            Actions_TheActionCommandCommandStringIsNotImplemented,
            Actions_TheActionCommandIsNotDefined,
            Actions_TheActionHasMoreThenOneErrorHandling,
            Actions_TheAPiKeyAreNotSetSetTheKeyInAiSettingsOrTheParameterApiKey,
            Actions_TheCommandCommandIsNnknownInTheDatabase,
            Actions_TheCommandCommandIsNotVirtual,
            Actions_TheCommandCommandTypeCanNotHaveAnyParameters,
            Actions_TheCommandMustBeAtTheFirstRow,
            Actions_TheCommandWithIdCommandIdHasAnUnknownGroupWithIdGroupId,
            Actions_TheErrorHandlingOnErrorNeedAnActionToExecute,
            Actions_TheExecuteActionOnErrorAtEndOfLoopIsOnlyAllowedOnCommandExecuteActionLoop,
            Actions_TheFirstRowIsNotACommand,
            Actions_TheFirstRowIsNotAGroup,
            Actions_TheMappingTitleInCommandIsAVirtualItemConvertTheMappingToANormalItem,
            Actions_TheMapTypeCanOnlyBeDefinedOnce,
            Actions_TheParameterIsUnknown,
            Actions_TheParameterParameterIsNotValitInTheCommandCommandType,
            /// <summary>
            /// A language file may leave out any of these names. The lookup then builds an empty
            /// record, and processText answers with the English text, so a partly translated file
            /// still gives a readable result.
            /// </summary>
            ActiveDirectory_ADUserCannotLoginAsLocalUser,
            ActiveDirectory_MigrationFailedTheAdUserCannotBeMigratedBecauseTheEmailIsUsedByMultipleUsersInRenraro,
            ActiveDirectory_UserHasNoEmail,
            ActiveDirectory_UserIsNotKnownInActiveDirectory,
            ActiveDirectory_UserIsNotMemberOfAnyLanguageGroups,
            ActiveDirectory_UserIsNotMemberOfAnyRenraroGroups,
            /// <summary>
            /// Matching is exact, case included. A key written "AIIntegration" in a file flattens
            /// to a string no member has. Enum.TryParse rejects it, and the leaf is dropped without
            /// any error or log, so such a typo shows only as English text appearing in another
            /// language.
            /// </summary>
            AiIntegration_AiIntegration,
            AiIntegration_AiValueGenerationAreNotUsingAValidFeatureId,
            AiIntegration_AiValueGenerationIsOnlyAllowedForDataTypesStringAndTest,
            AiIntegration_AiValueGenerationIsOnlyAllowedForExplicitValues,
            AiIntegration_AiValueGenerationIsOnlyAllowedForSingleValueFeatures,
            AiIntegration_CanManageAiIntegration,
            AiIntegration_Validation_ATemplateWithTheSameNameAlreadyExists,
            AiIntegration_Validation_NameIsTooLongError,
            AiIntegration_Validation_TheApiKeyAreNotSetSetTheKeyInTheAiSettings,
            /// <summary>
            /// Names with three segments, such as API_Data_BodyCouldNotBeParsedAsJson, come from
            /// two levels of nesting or from one level whose property name already contains an
            /// underscore. Both loaders accept either form, and the prefix must be spelled "API",
            /// not "Api".
            /// </summary>
            API_CouldNotBeSaved,
            API_Data_BodyCouldNotBeParsedAsJson,
            API_Data_OnlySelectQuerySupported,
            API_FeatureChangedIsNotExposed,
            API_FeatureConfig_ConfigurationCouldNotBeCreated,
            API_FeatureConfig_FeatureCouldNotBeAddedToConfiguration,
            API_FeatureConfig_Update_InvalidIdParameter,
            API_Features_FeatureNotFound,
            API_Features_RemoteConnectionForRelatedValuesCouldNotBeFound,
            API_Filter_CannotBeSaved,
            API_Filter_CannotGetValueFromRow,
            API_InvalidParameterValue,
            API_Items_HavingClausesAreNotSupportedInReplaceFeatureValues,
            API_Items_InvalidDataType,
            API_Items_ItemNotFound,
            API_Items_Move_ParentMissing,
            API_Items_QueryCouldNotBeRetrieved,
            API_Items_TaggedFeatureNotFound,
            API_Items_TheItemIdHasChildrenAndCannotBeSetAsANormalItem,
            API_Items_TheListedParentItemsIsANormalItemWhichCannotHaveChildItems,
            API_Items_YouDoNotHaveWriteAccessToAllSelectedItemsAndThereforeCannotPerformAReplaceFeatureValues,
            API_Jobs_ApplicationServerIsNotRunning,
            API_Jobs_CannotDownload_IsNotAFile,
            API_Jobs_CannotDownload_NoDataToDownload,
            API_Jobs_NotCurrentlyRunningJobsAndCannotBeStopped,
            API_Jobs_NotFound,
            API_Logging_BinaryCannotBeRestored,
            API_Organization_OrganizationWithIdWasNotFound,
            API_Output_HeaderNotAllowed,
            API_Output_QueryIsMissingLanguages,
            API_Remote_RemoteWasNotFound,
            API_TheSpecifiedFeatureIdInFromDoesNotExist,
            API_TheSpecifiedFeatureIdInFromIsADataTypeProperty,
            API_TheSpecifiedFeatureIdInFromIsNotSelectable,
            API_View_CannotBeSaved,
            API_View_CannotGetValueFromRow,
            /// <summary>
            /// An id that takes arguments must be called with exactly as many values as its English
            /// text has distinct placeholder names, counted ignoring case. Any other count throws.
            /// GetNumberOfParameters returns those names, so a caller can check the count before
            /// calling TEXT.
            /// </summary>
            Authentication_ClientUserDeniedServiceLogin,
            Authentication_ErrorTitle,
            Authentication_InvalidUsernameOrPassword,
            Authentication_InvalidUsernameOrPasswordAccountLockout,
            Authentication_PasswordChangeRequiredMessage,
            Authentication_PasswordChangeRequiredTitle,
            Authentication_PasswordIsExpiredMessage,
            Authentication_PasswordIsExpiredTitle,
            Authentication_PasswordIsTooLong,
            Authentication_PasswordIsTooShort,
            Authentication_PasswordMayNotBeEmpty,
            Authentication_PasswordMayNotContainSpaces,
            Authentication_PasswordMustContainAtLeastOneDigit,
            Authentication_PasswordMustContainAtLeastOneLowerCaseLetter,
            Authentication_PasswordMustContainAtLeastOneSpecialCharacter,
            Authentication_PasswordMustContainAtLeastOneUpperCaseLetter,
            Authentication_PasswordsMustMatch,
            Authentication_ServiceUserDeniedClientLogin,
            Authentication_TokenIsInvalid,
            Authentication_UserAccountIsDisabled,
            BaseItemsBL_ErrorOnUpdatingFilteredValues,
            Binaries_RemovingStaleBinaryDataFromImportCache,
            Company_Validation_ExposedBaseFeatureNotFound,
            Company_Validation_FeatureAlreadyExists,
            Company_Validation_FeatureNotValid,
            Company_Validation_FeaturMandatory,
            Company_Validation_IdNotValid,
            Company_Validation_NotAllowedToChangeBaseFeatureOnExposedBaseFeature,
            Company_Validation_NotAllowedToChangeKeyFeatureFeatureOnExposedBaseFeature,
            /// <summary>
            /// Dashboard_Supplier_AllSuppliers and Dashboard_Supplier_AllSuppliersExcept can share
            /// one nested Supplier object, because neither name is the other followed by "_". Each
            /// becomes its own child property under Supplier.
            /// </summary>
            Dashboard_Access,
            Dashboard_AccessNotAssigned,
            Dashboard_AddLanguage,
            Dashboard_AddSection,
            Dashboard_AreYouSureYouWantToDeleteSelectedDashboard,
            Dashboard_CoffeeMachines,
            Dashboard_CoffeeMakers,
            Dashboard_ConfirmDeletion,
            Dashboard_Copy,
            Dashboard_CreateDashboard,
            Dashboard_CreateWidget,
            Dashboard_Dashboard,
            Dashboard_Dashboards,
            Dashboard_Delete,
            Dashboard_DeleteSection,
            Dashboard_Edit,
            Dashboard_EditDashboard,
            Dashboard_EditWidget,
            Dashboard_False,
            Dashboard_GroupAccess,
            Dashboard_LineBreak,
            Dashboard_ModifiedBy,
            Dashboard_ModifiedDate,
            Dashboard_MoveDown,
            Dashboard_MoveUp,
            Dashboard_Name,
            Dashboard_New,
            Dashboard_NewSection,
            Dashboard_NoContentFoundForThisDashboard,
            Dashboard_NotSet,
            Dashboard_NoValue,
            Dashboard_OnEveryLoad,
            Dashboard_PleaseEnterATitle,
            Dashboard_PleaseSelectABaseFeature,
            Dashboard_PleaseSelectAFeature,
            Dashboard_PleaseSelectAWidgetAction,
            Dashboard_PleaseSelectAWidgetType,
            Dashboard_Refresh,
            Dashboard_RefreshMode,
            Dashboard_RemoveLineBreak,
            Dashboard_RemoveWidget,
            Dashboard_ScheduledManuel,
            Dashboard_SectonName,
            Dashboard_StructuralElements,
            Dashboard_Structure,
            Dashboard_SubTitle,
            Dashboard_Supplier_AllSuppliers,
            Dashboard_Supplier_AllSuppliersExcept,
            Dashboard_TheRefreshModeIsOnEveryLoadButTheWidgetHasTheFollowingScheduledTasks,
            Dashboard_TheSelectedBasedFeatureIsNotValidForTheCompany,
            Dashboard_TheSelectedFilterIsNotInTheListOfValidFiltersInTheCompanySettings,
            Dashboard_TheSelectedViewIsNotInTheListOfValidViewsInTheCompanySettings,
            Dashboard_Title,
            Dashboard_TotalCount,
            Dashboard_Translation,
            Dashboard_True,
            Dashboard_Unnamed,
            Dashboard_Untagged,
            Dashboard_UnusedScheduledWidgetUpdate,
            Dashboard_Update_ErrorUnknownId,
            Dashboard_UsedOnDashbords,
            Dashboard_UseExampleDataInPreview,
            Dashboard_UserAccess,
            Dashboard_UserId,
            Dashboard_UserName,
            Dashboard_Validation_NameTooLong,
            Dashboard_Validation_SectionNameTooLong,
            Dashboard_View,
            Dashboard_WidgetIsNotUsedOnAnyDashboard,
            Dashboard_WidgetLibrary,
            Dashboard_WidgetManagement,
            Dashboard_Widgets,
            Dashboard_WidgetTitle,
            Dashboard_WithoutValue,
            Dashboard_WithValue,
            Dashboard_YouCanOnlyAddOneBaseFeatureToAWidgetInTheSupplierPortal,
            /// <summary>
            /// A translation may use the placeholders of its English text in any order and may
            /// leave some out; unused arguments simply do not appear. It may not use a name the
            /// English text lacks, because addParameters then throws.
            /// </summary>
            DateTimeDisplayHelper_TodayAtX,
            DateTimeHelper_YesterdayAtX,
            Editors_RichTextControl_Cancel,
            Editors_RichTextControl_OK,
            /// <summary>
            /// LoadDefaultTexts only walks the JSON, and nothing checks that every member has an
            /// English text. A member missing from en.json does no harm until TEXT is called for
            /// it, and that call throws.
            /// </summary>
            EnumsAndConsts_BinaryOnDemand,
            EnumsAndConsts_BookletPages,
            EnumsAndConsts_ExcludeEmptyReports,
            EnumsAndConsts_Filter,
            EnumsAndConsts_ImageResolution,
            EnumsAndConsts_Languages,
            EnumsAndConsts_RibbonColor_Blue,
            EnumsAndConsts_RibbonColor_Green,
            EnumsAndConsts_RibbonColor_Orange,
            EnumsAndConsts_RibbonColor_Purple,
            EnumsAndConsts_RibbonColor_Red,
            EnumsAndConsts_RibbonColor_Teal,
            EnumsAndConsts_RibbonColor_Unknown,
            EnumsAndConsts_Role_AuditLog,
            EnumsAndConsts_Role_CanAcceptRejectSupplierData,
            EnumsAndConsts_Role_CanAccessApiTool,
            EnumsAndConsts_Role_CanAccessFeatureData,
            EnumsAndConsts_Role_CanAccessLog,
            EnumsAndConsts_Role_CanAccessRecycleBin,
            EnumsAndConsts_Role_CanAccessSupplierPortalAndAcceptRejectSupplierItems,
            EnumsAndConsts_Role_CanDesignReports,
            EnumsAndConsts_Role_CanEditSchedules,
            EnumsAndConsts_Role_CanExecuteActions,
            EnumsAndConsts_Role_CanExecuteReports,
            EnumsAndConsts_Role_CanExportActions,
            EnumsAndConsts_Role_CanExportDataFromGrid,
            EnumsAndConsts_Role_CanExportViaReports,
            EnumsAndConsts_Role_CanImportActions,
            EnumsAndConsts_Role_CanImportData,
            EnumsAndConsts_Role_CanImportFeatureDataWithoutValidation,
            EnumsAndConsts_Role_CanManageActions,
            EnumsAndConsts_Role_CanManageConfigurationsExposedForSuppliers,
            EnumsAndConsts_Role_CanManageContentStoreCustomPages,
            EnumsAndConsts_Role_CanManageContentStoreItemConfigurations,
            EnumsAndConsts_Role_CanManageContentStoreUsersAndOrganizations,
            EnumsAndConsts_Role_CanManageContextSensitiveSelectables,
            EnumsAndConsts_Role_CanManageOrganizationsAndOrganizationUsers,
            EnumsAndConsts_Role_CanManageSupplierSettings,
            EnumsAndConsts_Role_CanManageSupplierWidgetsAndDashboards,
            EnumsAndConsts_Role_ContentStore,
            EnumsAndConsts_Role_Unknown,
            EnumsAndConsts_RoleGroup_Actions,
            EnumsAndConsts_RoleGroup_ActionsImportExport,
            EnumsAndConsts_RoleGroup_ContextSensitiveSelectables,
            EnumsAndConsts_RoleGroup_Developer,
            EnumsAndConsts_RoleGroup_FeatureData,
            EnumsAndConsts_RoleGroup_FeatureDataImportExport,
            EnumsAndConsts_RoleGroup_Log,
            EnumsAndConsts_RoleGroup_None,
            EnumsAndConsts_RoleGroup_Reporting,
            EnumsAndConsts_RoleGroup_Scheduling,
            EnumsAndConsts_RoleGroup_SupplierPortal,
            EnumsAndConsts_RoleGroup_Unknown,
            EnumsAndConsts_VariantNaming,
            EnumsAndConsts_WebFilter,
            ExportActionParams_Validation_ContentFormat,
            ExportActionParams_Validation_InvalidFilename,
            ExportReportDataOutputParams_Validation_ExcelOutputParamsMissing,
            ExportReportDataOutputParams_Validation_OutputBinariesNotValid,
            ExportReportDataOutputParams_Validation_OutputTypeNotValid,
            ExportReportDataOutputParams_Validation_XmlOutputParamsMissing,
            ExportReportDataOutputParamsXml_Validation_FeatureMetadataFormat,
            ExportReportDataOutputParamsXml_Validation_OutputXmlSchema,
            ExportToXlsAndXlsxCommandHandler_ConvertToLowResImages,
            ExportToXlsAndXlsxCommandHandler_DoYouWantToConvertAllImagesInReportToLowRes,
            Feature_Validation_Error,
            FeatureConfiguration_DefaultValue,
            FeatureConfiguration_ErrorChangingConfigOrderInDb,
            FeatureConfiguration_ErrorSavingConfigurationToDb,
            FeatureConfiguration_ErrorUpdatingConfigInDb,
            FeatureConfiguration_ItIsOnlyPossibleToUpdateOneFeature,
            FeatureConfiguration_Suppliers,
            FeatureDefinition_Decimal_TheDecimalValueBetween,
            FeatureDefinition_Decimals,
            FeatureDefinition_MaxDecimals,
            FeatureDefinition_PleaseConfirmDisableCustomOrdering,
            FeatureDefinition_RemoteFeatureHasInvalidDataPropertyErrorMsg,
            FeatureDefinition_RemoteQueryEditButton,
            FeatureDefinition_RemoteQueryNewButton,
            FeatureDefinition_TheFeatureIsReservedByTheSystemAndCanNotBeDeleted,
            FeatureDefinition_ThousandsSeparator,
            FeatureDefinition_Validation_SavingFailedWindowTitle,
            Features_BaseFeatureOnX,
            Features_CannotDeleteFeatureBecauseItIsUsedOnTheSearchFeatures,
            Features_FeatureCannotBeDeletedSince,
            Features_PleaseDeleteRelatedValueFeatureBefore,
            Features_ValueFeatureOnX,
            FeatureValidation_Validation_NoOperatorOrNumberOfDecimals,
            FeatureValidation_Validation_NoValidationDefined,
            FeatureValidation_Validation_RegExValidationInvalidRegEx,
            FeatureValidation_Validation_UnknownActionOnError,
            FeatureValidation_Validation_UnknownOperator,
            FeatureValidation_Validation_UnknownValidationRule,
            File_Delete_Error,
            File_Upload_Error,
            File_Validation_ParameterNotValid,
            FilteredValues_Delete_Error,
            FilteredValues_Delete_ErrorUnknownId,
            FilteredValues_Insert_Error,
            FilteredValues_Update_Error,
            FilteredValues_Update_ErrorUnknownId,
            FilteredValues_UpdateConfiguration_Error,
            FilteredValues_Validation_BaseFeatureNotValid,
            FilteredValues_Validation_ConfigurationAlreadyExists,
            FilteredValues_Validation_ControlledFeatureItemNotValid,
            FilteredValues_Validation_ControlledFeatureNotValid,
            FilteredValues_Validation_ControllingFeatureItemNotValid,
            FilteredValues_Validation_ControllingFeatureNotValid,
            FilteredValues_Validation_IdNotValid,
            FilteredValuesMapping_Validation_IdNotValid,
            Formula_DisplayError,
            Formula_FetchMissingValuesError,
            Formula_TheFormulaExpressionIsNotValid,
            Formula_ValidationError,
            General_Cancel,
            General_CancelChanges,
            General_CheckAll,
            General_ConfigurationError,
            General_ConfirmDelete,
            General_Error,
            General_Instant,
            General_InvalidInput,
            General_Language,
            General_Loading,
            General_Name,
            General_NotFound,
            General_OneMillisecond,
            General_PleaseConfirm,
            General_Success,
            General_UncheckAll,
            General_ValidationError,
            General_XMilliseconds,
            /// <summary>
            /// The GUI_ names reach five segments, as in
            /// GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithInOperator. For a language file, the
            /// recursive extractor builds such a name one level at a time, restarting from the
            /// parent's name for each sibling property.
            /// </summary>
            GUI_ApiQueryTool_AbortChanges,
            GUI_ApiQueryTool_ContextMenu_Clear,
            GUI_ApiQueryTool_ContextMenu_InsertEcommerceApiQuery,
            GUI_ApiQueryTool_ContextMenu_InsertRenraroApiJsonQuery,
            GUI_ApiQueryTool_ContextMenu_InsertRenraroApiXmlQuery,
            GUI_ApiQueryTool_ContextMenu_JsonQuerySnippets,
            GUI_ApiQueryTool_ContextMenu_Queries_DefaultQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_DeleteQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_GetVersionQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_InsertQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_ModifiedDateQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_PagingQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_RemoteFeatureQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_StagingQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_UpdateQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_WebsiteQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_XliffInclExistingTranslationsQuery,
            GUI_ApiQueryTool_ContextMenu_Queries_XliffQuery,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithBetweenOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithEqualOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithExecuteOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithGreaterThanOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithGreaterThanOrEqualOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithHasOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithHierarchicalNotation,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithInOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLessThanOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLessThanOrEqualOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLikeOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithMatchOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotEqualOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotHasOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotInOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotLikeOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotMatchOperator,
            GUI_ApiQueryTool_ContextMenu_Snippets_Comment,
            GUI_ApiQueryTool_ContextMenu_Snippets_FromBlock,
            GUI_ApiQueryTool_ContextMenu_Snippets_HavingBlock,
            GUI_ApiQueryTool_ContextMenu_Snippets_OrBlock,
            GUI_ApiQueryTool_ContextMenu_Snippets_QueryBlock,
            GUI_ApiQueryTool_ContextMenu_Snippets_SelectBlock,
            GUI_ApiQueryTool_ContextMenu_Snippets_SubBlock,
            GUI_ApiQueryTool_ContextMenu_Snippets_WhereBlock,
            GUI_ApiQueryTool_ContextMenu_Snippets_WithAllParameters,
            GUI_ApiQueryTool_ContextMenu_XmlQuerySnippets,
            GUI_ApiQueryTool_DoYouWishToAbortChanges,
            GUI_ApiQueryTool_ExecuteButton,
            GUI_ApiQueryTool_ExecuteButtonToolTip,
            GUI_ApiQueryTool_InvalidApiQuery,
            GUI_ApiQueryTool_MessagesTab,
            GUI_ApiQueryTool_ResultsTab,
            GUI_ApiQueryTool_ResultsXmlJsonTab,
            GUI_ApiQueryTool_Title,
            GUI_BinarySaveAs_CustomFileName,
            GUI_BinarySaveAs_CustomFileName1ofX,
            GUI_BinarySaveAs_DuplicateFileDetectedError,
            GUI_BinarySaveAs_DuplicateFilesDetectedErrorWindowTitle,
            GUI_BinarySaveAs_FileName,
            GUI_BinarySaveAs_FileNameStoredInRenraro,
            GUI_BinarySaveAs_FileType,
            GUI_BinarySaveAs_FoundNoFiles,
            GUI_BinarySaveAs_FoundNoImages,
            GUI_BinarySaveAs_ImageConversion,
            GUI_BinarySaveAs_ImageFormat,
            GUI_BinarySaveAs_KeepOriginalFileType,
            GUI_BinarySaveAs_OverwriteExistingFiles,
            GUI_BinarySaveAs_RenraroBinaryId,
            GUI_BinarySaveAs_SavingProgress_FileAlreadyExist,
            GUI_BinarySaveAs_SavingProgress_FileNotFound,
            GUI_BinarySaveAs_SavingProgress_FileSavingFailed,
            GUI_BinarySaveAs_SavingProgress_FileSavingFailedWindowTitle,
            GUI_BinarySaveAs_SavingProgress_FileSavingFinished,
            GUI_BinarySaveAs_SavingProgress_FileSavingStopped,
            GUI_BinarySaveAs_SavingProgress_FilesSavingFinishedWindowTitle,
            GUI_BinarySaveAs_SavingProgress_FilesSavingFinishedWithCount,
            GUI_BinarySaveAs_SavingProgress_ImageSavingFailed,
            GUI_BinarySaveAs_SavingProgress_ImageSavingFailedWindowTitle,
            GUI_BinarySaveAs_SavingProgress_ImageSavingFinished,
            GUI_BinarySaveAs_SavingProgress_ImageSavingStopped,
            GUI_BinarySaveAs_SavingProgress_ImagesSavingFinishedWindowTitle,
            GUI_BinarySaveAs_SavingProgress_ImagesSavingFinishedWithCount,
            GUI_BinarySaveAs_SavingProgress_ProgressTitleSavingFiles,
            GUI_BinarySaveAs_SavingProgress_ProgressTitleSavingImages,
            GUI_BinarySaveAs_SavingProgress_SavingFailedWithMsg,
            GUI_BinarySaveAs_SavingProgress_SavingFile0ofX,
            GUI_BinarySaveAs_SavingProgress_SavingFileProgress,
            GUI_BinarySaveAs_SavingProgress_SavingImage0OfX,
            GUI_BinarySaveAs_SavingProgress_SavingImageProgress,
            GUI_BinarySaveAs_SelectedItems,
            GUI_BinarySaveAs_SelectFolderWhereToSaveFiles,
            GUI_BinarySaveAs_SelectFolderWhereToSaveImages,
            GUI_BinarySaveAs_WindowTitle_SaveFileAs,
            GUI_BinarySaveAs_WindowTitle_SaveFilesAs,
            GUI_BinarySaveAs_WindowTitle_SaveImageAs,
            GUI_BinarySaveAs_WindowTitle_SaveImagesAs,
            GUI_ChangePasswordWindow_ConfirmNewPassword,
            GUI_ChangePasswordWindow_GroupBoxName,
            GUI_ChangePasswordWindow_NewPassword,
            GUI_ChangePasswordWindow_OldPassword,
            GUI_ChangePasswordWindow_Title,
            GUI_ColumnChooser_Title,
            GUI_ContextMenu_Copy,
            GUI_ContextMenu_CopyItem,
            GUI_ContextMenu_Cut,
            GUI_ContextMenu_Delete,
            GUI_ContextMenu_DeleteItem,
            GUI_ContextMenu_Paste,
            GUI_ContextMenu_SelectAll,
            GUI_ContextMenu_Undo,
            GUI_Deployment_BoolToStringDisabled,
            GUI_Deployment_BoolToStringEnabled,
            GUI_Deployment_DeploymentEnvironment,
            GUI_Deployment_LocalizablePropertyDoesNotMatchErrorMessage,
            GUI_Deployment_MultivaluePropertyDoesNotMatchErrorMessage,
            GUI_ErrorAddingFeature,
            GUI_ErrorMovingFeature,
            GUI_ExceptionInfo_Button_Ok,
            GUI_ExceptionInfo_Button_ShowLess,
            GUI_ExceptionInfo_Button_ShowMore,
            GUI_FeatureDataImporter_DataCanBeImportedOnlyToSelectableBaseFeature,
            GUI_FeatureDataImporter_DataCannotBeImportedToExplicitFeature,
            GUI_FeatureDataImporter_DataCannotBeImportedToRootFeature,
            GUI_FeatureDataImporter_FeatureDataImporterTitle,
            GUI_FeatureDataImporter_FeatureToImportToLabel,
            GUI_FeatureDataImporter_ImportMethodLabel,
            GUI_FeatureDataImporter_ImportMethodOptions_DeleteExistingValuesWhenMissingInImport,
            GUI_FeatureDataImporter_ImportMethodOptions_KeepExistingValuesWhenMissingInImport,
            GUI_FeatureDataImporter_IncomingDataCultureLabel,
            GUI_FeatureDataImporter_KeepTheFirstOccurrenceOfRecordsWithDuplicateKeys,
            GUI_FeatureDataImporter_NoCultureSelectedTextForApplicationServer,
            GUI_FeatureDataImporter_NoCultureSelectedTextForLocalPc,
            GUI_FeatureDataImporter_PleaseSelectFeatureBeforeLoadingData,
            GUI_FeatureDataImporter_PleaseSelectFeatureToImportTo,
            GUI_FeatureDataImporter_SelectableFeatureValidationLabel,
            GUI_FeatureDataImporter_SelectFeatureToImportTo,
            GUI_FeatureDataImporter_TheDesiredImportFeatureDoesNotExist,
            GUI_FeatureDataImporter_ValidationMethodOptions_NoValidation,
            GUI_FeatureDataImporter_ValidationMethodOptions_ValidateAllFeatures,
            GUI_FeatureDataImporter_ValidationMethodOptions_ValidateSelectedFeatures,
            GUI_FeatureDataPermissions_CanCreate,
            GUI_FeatureDataPermissions_CanDelete,
            GUI_FeatureDataPermissions_CanDeSelectValues,
            GUI_FeatureDataPermissions_CanEdit,
            GUI_FeatureDataPermissions_CanEditValues,
            GUI_FeatureDataPermissions_CanEditValuesAllways,
            GUI_FeatureDataPermissions_CanMove,
            GUI_FeatureDataPermissions_CanRead,
            GUI_FeatureDataPermissions_CanReadValues,
            GUI_FeatureDataPermissions_CanSelectValues,
            GUI_FeatureDataPermissions_Items,
            GUI_FeatureDataPermissions_Type,
            GUI_FeatureDataPermissions_User,
            GUI_FeatureDataPermissions_Values,
            GUI_Features_CouldNotBeSaved_BaseFeatureForRelatedValueFeatureMayNotBeARemote,
            GUI_Features_CouldNotBeSaved_BaseFeatureForRelatedValueFeatureMayNotBeMultiValue,
            GUI_Features_CouldNotBeSaved_BaseFeatureForRelatedValueFeatureMustHaveAConfiguration,
            GUI_Features_CouldNotBeSaved_BaseFeatureForRelatedValueFeatureNotSet,
            GUI_Features_CouldNotBeSaved_CannotUseRemoteOfTheTypeSync,
            GUI_Features_CouldNotBeSaved_EnterpriseSecurityNotLicensed,
            GUI_Features_CouldNotBeSaved_IncorrectSelectionAllowMultiple,
            GUI_Features_CouldNotBeSaved_IncorrectSelectionBoolean,
            GUI_Features_CouldNotBeSaved_IncorrectSelectionRelatedValue,
            GUI_Features_CouldNotBeSaved_IncorrectSelectionSearch,
            GUI_Features_CouldNotBeSaved_IncorrectSelectionSelectable,
            GUI_Features_CouldNotBeSaved_IncorrectSelectionTable,
            GUI_Features_CouldNotBeSaved_ItemVersioningNotLicensed,
            GUI_Features_CouldNotBeSaved_PleaseSelectRemoteDataField,
            GUI_Features_CouldNotBeSaved_RelatedValueFeatureCannotHaveItSelfAsNeitherBaseNorValueFeature,
            GUI_Features_CouldNotBeSaved_RemoteFeatureCannotHaveTheFollowingPropertiesEnabled,
            GUI_Features_CouldNotBeSaved_ValueFeatureForRelatedValueFeatureMayNotBeARemote,
            GUI_Features_CouldNotBeSaved_ValueFeatureForRelatedValueFeatureMayNotBeOfTypesSearchOrTable,
            GUI_Features_CouldNotBeSaved_ValueFeatureForRelatedValueFeatureMayNotBeTheSameAsBaseFeature,
            GUI_Features_CouldNotBeSaved_ValueFeatureForRelatedValueFeatureMayOnlyBeMultiValueIfString,
            GUI_Features_CouldNotBeSaved_ValueFeatureForRelatedValueFeatureNotSet,
            GUI_Features_Disabled,
            GUI_Features_Enabled,
            GUI_Features_FeatureDoesNotExist,
            GUI_Features_FeatureNameIsReservedByRenraro,
            GUI_Features_NameCannotBeginWithANumberAndAllCharactersMustBeAlphaNumeric,
            GUI_Features_NameCannotShouldHaveNoSpecialCharacters,
            GUI_Features_NameMayNotBeEmpty,
            GUI_Features_NameMustBeUnique,
            GUI_Features_TheBaseFeatures,
            GUI_Features_TheChildFeatures,
            GUI_Features_TheDataPropertyValueMustBe,
            /// <summary>
            /// There is no length limit on a name. The flattened JSON path only has to equal it
            /// character for character, so long names like this one must be copied into the files
            /// exactly.
            /// </summary>
            GUI_Features_TheFeatureIsAnIdentityInheritanceBaseFeatureAndItHasSomeDataPropertiesWhichDoNotMatchTheDataPropertiesOfItsChildFeature,
            GUI_Features_TheFeatureIsAnIdentityInheritanceChildFeatureAndItHasSomeDataPropertiesWhichDoNotMatchTheDataPropertiesOfItsParentFeature,
            GUI_Features_TheFeatureNameIsTooLong,
            GUI_Features_TheInvalidDataProperty,
            GUI_FilteredValues_CreateNewConfigurationWindow_CreateButton,
            GUI_FilteredValues_CreateNewConfigurationWindow_CreatingContextSensitiveConfiguration,
            GUI_FilteredValues_CreateNewConfigurationWindow_DeletingContextSensiveConfiguration,
            GUI_FilteredValues_CreateNewConfigurationWindow_SelectFeature,
            GUI_FilteredValues_CreateNewConfigurationWindow_UpdatingContextSensiveConfiguration,
            GUI_FilteredValues_CreateNewConfigurationWindowError_ChangingOfWindowStateFailedWithContext,
            GUI_FilteredValues_CreateNewConfigurationWindowError_SelectingContextSensitiveFeatureFailed,
            GUI_FilteredValues_CreateNewConfigurationWindowError_SelectingControllingFeatureFailed,
            GUI_FilteredValues_CreateNewConfigurationWindowTitle,
            GUI_FilteredValues_ExportConfigurationExportWith,
            GUI_FilteredValues_ExportConfigurationNoDataToExport,
            GUI_FilteredValues_ExportConfigurationReferenceConfiguration,
            GUI_FilteredValues_ExportConfigurationSelectLanguage,
            GUI_FilteredValues_ExportConfigurationTitle,
            GUI_FilteredValues_ImportConfigurationImportFeature,
            GUI_FilteredValues_ImportConfigurationTitle,
            GUI_FilteredValues_MenuButton_Delete,
            GUI_FilteredValues_MenuButton_Edit,
            GUI_FilteredValues_MenuButton_Export,
            GUI_FilteredValues_MenuButton_Import,
            GUI_FilteredValues_MenuButton_New,
            GUI_FilteredValues_MenuButton_Refresh,
            GUI_FilteredValues_MenuButton_ShowViolations,
            GUI_FilteredValues_SetupItemWindow_BaseFeatureWithName,
            GUI_FilteredValues_SetupItemWindow_ControlledFeature,
            GUI_FilteredValues_SetupItemWindow_ControllingFeature,
            GUI_FilteredValues_SetupItemWindow_EmptyItemValue,
            GUI_FilteredValues_SetupItemWindow_OperationFailed,
            GUI_FilteredValues_SetupItemWindowError_ContextSensitiveItemsRefreshFailed,
            GUI_FilteredValues_SetupItemWindowError_ContextSensitiveItemsStatusUpdateFailed,
            GUI_FilteredValues_SetupItemWindowError_ControllingItemsRefreshFailed,
            GUI_FilteredValues_SetupItemWindowError_MasterCheckboxValueUpdateFailed,
            GUI_FilteredValues_SetupItemWindowError_SelectionOfControllingItemFailed,
            GUI_FilteredValues_SetupItemWindowError_VisibleItemsValueUpdateFailed,
            GUI_FilteredValues_SetupItemWindowErrorWithMsg,
            GUI_FilteredValues_SetupItemWindowTitle,
            GUI_FilteredValues_SetupWindow_OperationFailed,
            GUI_FilteredValues_SetupWindowColumnName_BaseFeature,
            GUI_FilteredValues_SetupWindowColumnName_ConfigurationId,
            GUI_FilteredValues_SetupWindowColumnName_ControlledFeature,
            GUI_FilteredValues_SetupWindowColumnName_ControllingFeature,
            GUI_FilteredValues_SetupWindowColumnName_Enabled,
            GUI_FilteredValues_SetupWindowColumnName_HasViolatons,
            GUI_FilteredValues_SetupWindowColumnName_ModifiedBy,
            GUI_FilteredValues_SetupWindowColumnName_ModifiedDate,
            GUI_FilteredValues_SetupWindowConfirm_DeleteOperationIsNotReversableAreYouSureYouWantToContinue,
            GUI_FilteredValues_SetupWindowConfirm_SetupWindowConfirm,
            GUI_FilteredValues_SetupWindowError_ConfigurationDelectionFailed,
            GUI_FilteredValues_SetupWindowError_ConfigurationEnabledStatusUpdateFailed,
            GUI_FilteredValues_SetupWindowError_CreationOfNewConfigurationFailed,
            GUI_FilteredValues_SetupWindowError_ExportOfConfigurationFailed,
            GUI_FilteredValues_SetupWindowError_ImportOfConfigurationFailed,
            GUI_FilteredValues_SetupWindowError_LoadingOfExistingConfigurationFailed,
            GUI_FilteredValues_SetupWindowError_RefreshFailed,
            GUI_FilteredValues_SetupWindowError_ShowViolationsFailed,
            GUI_FilteredValues_SetupWindowErrorWithMsg,
            GUI_FilteredValues_SetupWindowInfo_ConfigurationExporter,
            GUI_FilteredValues_SetupWindowInfo_ConfigurationExporterIsAlreadyOpen,
            GUI_FilteredValues_SetupWindowInfo_ConfigurationImporter,
            GUI_FilteredValues_SetupWindowInfo_ConfigurationImporterIsAlreadyOpen,
            GUI_FilteredValues_SetupWindowSuccess_ContextSensitiveSelectableConfigurationWasDeleted,
            GUI_FilteredValues_SetupWindowSuccess_ContextSensitiveSelectableConfigurationWasEnabled,
            GUI_FilteredValues_SetupWindowSuccess_SetupWindowSuccess,
            GUI_FilteredValues_SetupWindowTitle,
            GUI_FilteredValues_SetupWindowWarning_SetupHasViolationsDoYouWantToContinue,
            GUI_FilteredValues_SetupWindowWarning_SetupWindowWarning,
            GUI_FilterList_Title,
            GUI_Filters_AreyouSureYouWantToDeleteTheFilter,
            GUI_Filters_ItIsBeingUsedInXOrganizations,
            GUI_Filters_NoneInBrackets,
            GUI_FormTemplate_CancelButton,
            GUI_FormTemplate_OkButton,
            /// <summary>
            /// A button's Caption and ShortcutKeyDisplayString are separate ids. Each is looked up,
            /// counted and cached on its own, so a language file may translate one and leave the
            /// other to fall back to English.
            /// </summary>
            GUI_Grid_Buttons_All_Caption,
            GUI_Grid_Buttons_All_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_ClearFilter_Caption,
            GUI_Grid_Buttons_ClearFilter_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_Collapse_Caption,
            GUI_Grid_Buttons_Collapse_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_Compare_Caption,
            GUI_Grid_Buttons_Compare_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_DisplayOptions_Caption,
            GUI_Grid_Buttons_DisplayOptions_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_Down_Caption,
            GUI_Grid_Buttons_Down_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_EditFilter_Caption,
            GUI_Grid_Buttons_EditFilter_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_ExecuteAction_Caption,
            GUI_Grid_Buttons_ExecuteAction_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_Expand_Caption,
            GUI_Grid_Buttons_Expand_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_FilterSelector_Caption,
            GUI_Grid_Buttons_FilterSelector_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_Languages_Caption,
            GUI_Grid_Buttons_Languages_SelectableLocalizations,
            GUI_Grid_Buttons_Languages_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_Localizations_Caption,
            GUI_Grid_Buttons_Output_Caption,
            GUI_Grid_Buttons_Output_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_ShowFamily_Caption,
            GUI_Grid_Buttons_ShowFamily_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_Simple_Caption,
            GUI_Grid_Buttons_Simple_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_Up_Caption,
            GUI_Grid_Buttons_Up_ShortcutKeyDisplayString,
            GUI_Grid_Buttons_ViewPerformance_Caption,
            GUI_Grid_Buttons_ViewSelector_ShortcutKeyDisplayString,
            GUI_Grid_ContextMenu_FilterByValue,
            GUI_Grid_ContextMenu_SaveFileAs,
            GUI_Grid_ContextMenu_SaveFilesAs,
            GUI_Grid_ContextMenu_SaveImageAs,
            GUI_Grid_ContextMenu_SaveImagesAs,
            GUI_Grid_ContextMenu_Translate,
            GUI_Grid_ExecuteActionInContextOfItems,
            GUI_Grid_Ordering_CustomOrderingNotAllowed,
            GUI_Grid_Ordering_CustomOrderingNotAllowedBecauseOfFilter,
            GUI_Grid_Ordering_CustomOrderingNotAllowedBecauseOfShowFamily,
            GUI_Grid_Ordering_CustomOrderingNotAllowedForThisFeature,
            GUI_Grid_SaveAsFailedWindowTitle,
            GUI_Grid_SaveAsFailedWithMsg,
            GUI_Grid_View_DefinedByCategorizer,
            GUI_Grid_View_DefinedByFilter,
            GUI_Grid_View_ReservedViewNameErrorMessage,
            GUI_Grid_View_TranslateItemsErrorMessage,
            GUI_Grid_View_WarningOperationWillAffectChildItems,
            GUI_Grid_View_WarningWillAffectDataOnChildItems,
            GUI_ImageAdvancedSaveAs_ButtonResetToDefaults,
            GUI_ImageAdvancedSaveAs_ColorProfileName_AdobeRgb,
            GUI_ImageAdvancedSaveAs_ColorProfileName_Original,
            GUI_ImageAdvancedSaveAs_ColorProfileName_ProPhoto,
            GUI_ImageAdvancedSaveAs_ColorProfileName_SRgb,
            GUI_ImageAdvancedSaveAs_FitName_AspectRatio,
            GUI_ImageAdvancedSaveAs_FitName_Crop,
            GUI_ImageAdvancedSaveAs_FitName_Exact,
            GUI_ImageAdvancedSaveAs_FitName_Fit,
            GUI_ImageAdvancedSaveAs_FitName_Smart,
            GUI_ImageAdvancedSaveAs_ImageOptions_BackgroundColorForTransparency,
            GUI_ImageAdvancedSaveAs_ImageOptions_ColorProfile,
            GUI_ImageAdvancedSaveAs_ImageOptions_JpgQuality,
            GUI_ImageAdvancedSaveAs_ImageOptions_TabName,
            GUI_ImageAdvancedSaveAs_ImageOptions_TiffCompression,
            GUI_ImageAdvancedSaveAs_NoImagesForProcessingError,
            GUI_ImageAdvancedSaveAs_ResizeImage_AspectRatio,
            GUI_ImageAdvancedSaveAs_ResizeImage_CanvasColor,
            GUI_ImageAdvancedSaveAs_ResizeImage_Enable,
            GUI_ImageAdvancedSaveAs_ResizeImage_Fit,
            GUI_ImageAdvancedSaveAs_ResizeImage_Height,
            GUI_ImageAdvancedSaveAs_ResizeImage_Pixels,
            GUI_ImageAdvancedSaveAs_ResizeImage_TabName,
            GUI_ImageAdvancedSaveAs_ResizeImage_UsePointOfInterest,
            GUI_ImageAdvancedSaveAs_ResizeImage_Width,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_FileAlreadyExist,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageDataNotFoundError,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageNotFoundError,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageProcessingErrorWindowTitle,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageSavingFinishedWindowTitle,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageSavingStoppedWindowTitle,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageWritingFailed,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_ParameterNotValidError,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_ProgressTitle,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedErrorMessage,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedErrorMessageWithCountAndList,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedErrorMessageWithStatus,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedWithMsg,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingImage0OfTotal,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfImagesFailedWindowTitle,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfImagesFinished,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfSomeImagesFailedWindowTitle,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingWasStoppedMessage,
            GUI_ImageAdvancedSaveAs_SavingImagesProgress_StatusInfo,
            GUI_ImageAdvancedSaveAs_SelectedSaveFoldNotFoundAndCouldNotBeCreated,
            GUI_ImageAdvancedSaveAs_TiffCompressionName_LZW,
            GUI_ImageAdvancedSaveAs_TiffCompressionName_None,
            GUI_ImageAdvancedSaveAs_TiffCompressionName_ZIP,
            GUI_ImageAdvancedSaveAs_WindowTitle_SaveImageAs,
            GUI_ImageAdvancedSaveAs_WindowTitle_SaveImagesAs,
            GUI_ImagePreviewer_Button_FitImage,
            GUI_ImagePreviewer_Button_FitImageWidth,
            GUI_ImagePreviewer_Button_SaveImageAs,
            GUI_ImagePreviewer_Button_SetImagePoi,
            GUI_ImagePreviewer_Button_ZoomDropDownList,
            GUI_ImagePreviewer_MetadataParameter,
            GUI_ImagePreviewer_MetadataValue,
            GUI_ImportDialog_LoadingData,
            GUI_ImportExportLogViewer_AreYouSureYouWantToDeleteText,
            GUI_ImportExportLogViewer_AreYouSureYouWantToDeleteWindowTitle,
            GUI_ImportExportLogViewer_DeleteOfLogsFailedText,
            GUI_ImportExportLogViewer_DeleteOfLogsFailedWindowTitle,
            GUI_ImportExportLogViewer_DeleteSelectedButton,
            GUI_ImportExportLogViewer_DeletingLogs,
            GUI_ImportExportLogViewer_DeletingOfLogsCanceled,
            GUI_ImportExportLogViewer_LogDeletionWarningText,
            GUI_ImportExportLogViewer_LogDeletionWarningWindowTitle,
            GUI_ImportExportLogViewer_LogSizeInKbName,
            GUI_ImportExportLogViewer_SelectColumnName,
            GUI_InfoGroupEditor_AreYouSureYouWantToDeleteThisInformationGroup,
            GUI_InfoGroupEditor_AreYouSureYouWantToDiscardYourChanges,
            GUI_InfoGroupEditor_DeleteInformationGroup,
            GUI_InfoGroupEditor_IDColumn,
            GUI_InfoGroupEditor_InfoGroupEditor,
            GUI_InfoGroupEditor_NoSecurityGroupSelected,
            GUI_InfoGroupEditor_NoTopViewGroupSelected,
            GUI_InfoGroupEditor_NoViewGroupSelected,
            GUI_InfoGroupEditor_SecurityGroups,
            GUI_InfoGroupEditor_TopViewGroups,
            GUI_InfoGroupEditor_ViewGroups,
            GUI_ItemEditor_SavingChangesProgressCaption,
            GUI_ItemEditor_SelectableLocalizations,
            GUI_ItemEditor_UpdateAndRepopulateProgressCaption,
            GUI_LogViewer_ItemDoesNotExistInItemsLog,
            GUI_LogViewer_LogWindow_MaintenanceTab_Buttons_DeleteLogEntriesOlderThan,
            GUI_LogViewer_LogWindow_MaintenanceTab_Days,
            GUI_LogViewer_LogWindow_MaintenanceTab_DeletesAllLogsOlderThanSpecifiedDays,
            GUI_LogViewer_LogWindow_MaintenanceTab_Group_CleanUpLog,
            GUI_LogViewer_LogWindow_MaintenanceTab_Title,
            GUI_LogViewer_LogWindow_Title,
            GUI_LogViewer_LogWindow_ViewTab_FilteredValuesIllegalRestoreValue,
            GUI_LogViewer_LogWindow_ViewTab_LogTable_ColumnName_Description,
            GUI_LogViewer_LogWindow_ViewTab_LogTable_ColumnName_Language,
            GUI_LogViewer_LogWindow_ViewTab_LogTable_ColumnName_LoggedBy,
            GUI_LogViewer_LogWindow_ViewTab_LogTable_ColumnName_LoggedDate,
            GUI_LogViewer_LogWindow_ViewTab_LogTable_ColumnName_NodeType,
            GUI_LogViewer_LogWindow_ViewTab_LogTable_ColumnName_Operation,
            GUI_LogViewer_LogWindow_ViewTab_LogTable_ColumnName_Value,
            GUI_LogViewer_LogWindow_ViewTab_LogTable_Details,
            GUI_LogViewer_LogWindow_ViewTab_Title,
            GUI_LogViewer_Title,
            GUI_OutputToFile_DataType_Captions,
            GUI_OutputToFile_DataType_Files,
            GUI_OutputToFile_DataType_ForReimport,
            GUI_OutputToFile_DataType_ForReimportByRenraroID,
            GUI_OutputToFile_DataType_Images,
            GUI_OutputToFile_DataType_XLIFF,
            GUI_OutputToFile_DataTypes,
            GUI_PublicationEditDialog_Buttons_Advanced,
            GUI_PublicationEditDialog_Buttons_Simple,
            GUI_RecycleBin_Title,
            GUI_ReportDialog_AreYouSureYouWantToDeleteSelectedReport,
            GUI_ReportDialog_ConfirmDeletion,
            GUI_ReportDialog_Copy,
            GUI_ReportDialog_DebugMode,
            GUI_ReportDialog_Delete,
            GUI_ReportDialog_Edit,
            GUI_ReportDialog_Folders,
            GUI_ReportDialog_LoadFromFile,
            GUI_ReportDialog_New,
            GUI_ReportDialog_NewReport,
            GUI_ReportDialog_Publications,
            GUI_ReportDialog_Refresh,
            GUI_ReportDialog_ReportFolder_AllReports,
            GUI_ReportDialog_ReportIsNoLongerFoundInDb,
            GUI_ReportDialog_Reports,
            GUI_ReportDialog_ReportTemplates,
            GUI_ReportDialog_SaveToFile,
            GUI_ReportDialog_Success,
            GUI_ReportDialog_TheReportWasSavedSuccessfully,
            GUI_ReportEditDialog_ContextMenu_InsertRenraroXmlQuery_LeftSideRemoteClusterQueryWithParams,
            GUI_ReportEditDialog_ContextMenu_InsertRenraroXmlQuery_LeftSideReport,
            GUI_ReportEditDialog_ContextMenu_InsertRenraroXmlQuery_PublishingTableOfContents,
            GUI_ReportEditDialog_ContextMenu_InsertRenraroXmlQuery_RightSideReport,
            GUI_ReportEditDialog_ContextMenu_InsertRenraroXmlQuery_Title,
            GUI_Reports_LookupImageResolutionOptions_Custom,
            GUI_Reports_LookupImageResolutionOptions_High,
            GUI_Reports_LookupImageResolutionOptions_Low,
            GUI_Reports_LookupImageResolutionOptions_Medium,
            GUI_Reports_LookupImageResolutionOptions_Original,
            GUI_ReportTemplateDialog_NewReportTemplate,
            GUI_ReportTemplateEditDialog_GeneralTab_Button_Export,
            GUI_ReportTemplateEditDialog_GeneralTab_Button_Load,
            GUI_ReportTemplateEditDialog_GeneralTab_MasterReportFile,
            GUI_ReportTemplateEditDialog_GeneralTab_Name,
            GUI_ReportTemplateEditDialog_Tab_General,
            GUI_ReportTemplateEditDialog_Tab_RichEditorStyles,
            GUI_ReportTemplateEditDialog_Tab_TableDesignerStyles,
            GUI_Scheduler_ActionEdit_ActionToExecute,
            GUI_Scheduler_ActionEdit_LogEveryXCommandExecuted,
            GUI_Scheduler_CreateSchedule,
            GUI_Scheduler_EditSchedule,
            GUI_Scheduler_EditTrigger_LocalTimeTooltip,
            GUI_Scheduler_EditTrigger_NextRunTimeColumnCaption,
            GUI_Scheduler_EditWindow_GeneralTab_Description,
            GUI_Scheduler_EditWindow_GeneralTab_DescriptionEnabled,
            GUI_Scheduler_EditWindow_GeneralTab_Name,
            GUI_Scheduler_EditWindow_GeneralTab_NamePlaceholder,
            GUI_Scheduler_EditWindow_GeneralTab_Settings,
            GUI_Scheduler_EditWindow_GeneralTab_Task,
            GUI_Scheduler_EditWindow_SettingsTab_DelayBeforeRestartAtempt,
            GUI_Scheduler_EditWindow_SettingsTab_DoSendEmailIfActionFails,
            GUI_Scheduler_EditWindow_SettingsTab_EmailRecipients,
            GUI_Scheduler_EditWindow_SettingsTab_IfActionFailsAttemptToRestart,
            GUI_Scheduler_EditWindow_SettingsTab_SelectedGroupsAndUsers,
            GUI_Scheduler_EditWindow_SettingsTab_Times,
            GUI_Scheduler_EditWindow_Tab_General,
            GUI_Scheduler_EditWindow_Tab_Settings,
            GUI_Scheduler_EditWindow_Tab_Triggers,
            GUI_Scheduler_Job,
            GUI_Scheduler_ScheduledJobs,
            GUI_Scheduler_Scheduler,
            GUI_Scheduler_Settings_ClientTab_EnableAutoRefreshWhenOpeningSchedulerDialog,
            GUI_Scheduler_Settings_ClientTab_Entries,
            GUI_Scheduler_Settings_ClientTab_MaxLogEntriesToFetch,
            GUI_Scheduler_Settings_ClientTab_MaxLogEntriesToFetchDescription,
            GUI_Scheduler_Settings_ClientTab_SecondsBetweenRefreshes,
            GUI_Scheduler_Settings_ClientTab_SecondsBetweenRefreshesDescription,
            GUI_Scheduler_Settings_ClientTab_Secs,
            GUI_Scheduler_Settings_ClientTab_ShowLogWhenOpeningSchedulerDialog,
            GUI_Scheduler_Settings_ClientTab_Title,
            GUI_Scheduler_Settings_EmailTab_SmtpServer,
            GUI_Scheduler_Settings_EmailTab_SmtpServerDescription,
            GUI_Scheduler_Settings_EmailTab_SmtpServerNone,
            GUI_Scheduler_Settings_EmailTab_Title,
            GUI_Scheduler_Settings_LoggingTab_SchedulerLogLevel,
            GUI_Scheduler_Settings_LoggingTab_SchedulerLogLevelDescription,
            GUI_Scheduler_Settings_LoggingTab_Title,
            GUI_Scheduler_Settings_Title,
            GUI_Scheduler_StartMinute,
            GUI_Scheduler_StartTime,
            GUI_SetImagePoi_CenterPoiButton,
            GUI_SetImagePoi_LoadingImage_LoadingImageFailedWithMsg,
            GUI_SetImagePoi_SavingProgress_PoiSavingFailed,
            GUI_SetImagePoi_SavingProgress_PoiSavingFailedWindowTitle,
            GUI_SetImagePoi_SavingProgress_PoiSavingStopped,
            GUI_SetImagePoi_SavingProgress_PoiSavingStoppedWindowTitle,
            GUI_SetImagePoi_SavingProgress_ProgressTitleSavingPoi,
            GUI_SetImagePoi_SavingProgress_SavingFailedWithMsg,
            GUI_SetImagePoi_SavingProgress_SavingPoiDone,
            GUI_SetImagePoi_WindowTitle_SetImagePoi,
            GUI_Settings_ActiveDirectory_CanNotConvertWithoutEmail,
            GUI_Settings_ActiveDirectory_CanNotConvertWithoutName,
            GUI_Settings_ActiveDirectory_CheckingInactiveUsers,
            GUI_Settings_ActiveDirectory_GroupExsistInAnotherOrganizationUnit,
            GUI_Settings_ActiveDirectory_GroupPrefix,
            GUI_Settings_ActiveDirectory_InvalidClientId,
            GUI_Settings_ActiveDirectory_InvalidClientSecret,
            GUI_Settings_ActiveDirectory_InvalidConfiguration,
            GUI_Settings_ActiveDirectory_InvalidTenantId,
            GUI_Settings_ActiveDirectory_LoginOptions,
            GUI_Settings_ActiveDirectory_MigrateDescription,
            GUI_Settings_ActiveDirectory_MigratedRenraroUserHeader,
            GUI_Settings_ActiveDirectory_MigratedRenraroUsersHeader,
            GUI_Settings_ActiveDirectory_MigratedUserDescription,
            GUI_Settings_ActiveDirectory_MigratedUsersDescription,
            GUI_Settings_ActiveDirectory_MigrateUsers,
            GUI_Settings_ActiveDirectory_Option_AzureAD,
            GUI_Settings_ActiveDirectory_Option_MultiFactor,
            GUI_Settings_ActiveDirectory_PasswordPolicy,
            GUI_Settings_ActiveDirectory_RenraroClient,
            GUI_Settings_ActiveDirectory_Saving,
            GUI_Settings_ActiveDirectory_SimpleIntegration,
            GUI_Settings_ActiveDirectory_SMTPConnection,
            GUI_Settings_ActiveDirectory_SupplierPortal,
            GUI_Settings_ActiveDirectory_SyncInactiveUsersButton,
            GUI_Settings_ActiveDirectory_UseAzureAdLogin,
            GUI_Settings_ApiOptions_GenerateSecretGroupHeader,
            GUI_Settings_ApiOptions_GenerateSecretKeyButton,
            GUI_Settings_ApiOptions_GenerateSecretKeyLabel,
            GUI_Settings_ApiOptions_GenerateSecretKeyWarningLabel,
            GUI_Settings_ApiOptions_GenerateSecretKeyWarningMessage,
            GUI_Settings_ApiOptions_TabPageHeader,
            GUI_Settings_Binaries_BinariesUpdated,
            GUI_Settings_Binaries_BinaryCleanup,
            GUI_Settings_Binaries_BinaryCleanupFailed,
            GUI_Settings_Binaries_BinaryCleanupInCloudStorageFinished,
            GUI_Settings_Binaries_BinaryCleanupInCloudStorageWasStopped,
            GUI_Settings_Binaries_BinaryCleanupInX,
            GUI_Settings_Binaries_BinaryDataDeletionFromXCouldNotBeStartedBecauseXServiceParamsAreNotDefined,
            GUI_Settings_Binaries_BinaryDataInCloudCannotBeCheckedBecauseStorageServiceparamsAreNotDefined,
            GUI_Settings_Binaries_BinaryStorageLocationChangeFromXToYEtc,
            GUI_Settings_Binaries_ChangeOfBinaryStorageLocation,
            GUI_Settings_Binaries_CheckIfThereAreAnyBinariesForCleanup,
            GUI_Settings_Binaries_CheckIfThereAreAnyBinariesForCleanupFailed,
            GUI_Settings_Binaries_CleaningUpBinariesInTheCloudStorage,
            GUI_Settings_Binaries_DeletingInvalidBinaries,
            GUI_Settings_Binaries_DeletionOfBinaryFailed,
            GUI_Settings_Binaries_InvalidBinariesWereDeleted,
            GUI_Settings_Binaries_RenraroWillStartDeletingAllBinariesFromXBinaryStorageLocationWhichAreEtc,
            GUI_Settings_Binaries_RenraroWillUpdateBinaryStorageLocationParamsAndWillAutomaticallyStartMigrationProcEtc,
            GUI_Settings_Binaries_ProcessedBinaries,
            GUI_Settings_Binaries_StorageServiceDataIsNotValid,
            GUI_Settings_Binaries_TheBinaryDataCleanupFromCloudStorageFailed,
            GUI_Settings_Binaries_TheBinaryDataInCloudCheckedFailed,
            GUI_Settings_Binaries_TheBinaryDataMigrationStarted,
            GUI_Settings_Binaries_UnknownBinaryStorageLocationDetected,
            GUI_Settings_BinaryStorage_BinaryStorage,
            GUI_Settings_BinaryStorage_MigrationCannotStartMessage,
            GUI_Settings_BinaryStorage_MigrationCannotStartMessageBecauseStorageServiceWasNotFound,
            GUI_Settings_BinaryStorage_MigrationCannotStartWindowTitle,
            GUI_Settings_BinaryStorage_RenraroExpectedStorageServiceWithVersion,
            GUI_Settings_BinaryStorage_StorageServiceApiKeyCannotBeEmpty,
            GUI_Settings_BinaryStorage_StorageServiceApiKeyCannotBeEmptyBecauseThereAreNotLocalBinariesInDb,
            GUI_Settings_BinaryStorage_StorageServiceApiKeyNotValidGUID,
            GUI_Settings_BinaryStorage_StorageServiceFoundWithVersion,
            GUI_Settings_BinaryStorage_StorageServiceLocationCannotBeEmpty,
            GUI_Settings_BinaryStorage_StorageServiceLocationCannotBeEmptyBecauseThereAreNotLocalBinariesInDb,
            GUI_Settings_BinaryStorage_StorageServiceLocationNotValidScheme,
            GUI_Settings_BinaryStorage_StorageServiceLocationNotValidUri,
            GUI_Settings_Connection_ConnectionStringCannotBeEmpty,
            GUI_Settings_Connection_ConnectionStringNotInitialized,
            GUI_Settings_Environment_AddNewEnvironmentDefinition,
            GUI_Settings_Environment_CopyRemoteConnectionsFrom,
            GUI_Settings_Environment_Delete,
            GUI_Settings_Environment_Edit,
            GUI_Settings_Environment_EnvironmentDefinition,
            GUI_Settings_Environment_EnvironmentDefinitionCanOnlyHaveOneActiveEnvironmentAtATime,
            GUI_Settings_Environment_EnvironmentName,
            GUI_Settings_Environment_EnvironmentType,
            GUI_Settings_Environment_InvalidEnvironmentDefinition,
            GUI_Settings_Environment_TheCopyRemoteConnectionsCanNotBeEmpty,
            GUI_Settings_Environment_TheNameCanNotBeEmpty,
            GUI_Settings_Environment_ThisEnvironmentIs,
            GUI_Settings_FixInvalidImages_FixFailedWindowTitle,
            GUI_Settings_FixInvalidImages_FixFinishedWindowTitle,
            GUI_Settings_FixInvalidImages_FixingImagesInX,
            GUI_Settings_FixInvalidImages_FoundXImagesInYToFixDoYouWantToRepairTheseImages,
            GUI_Settings_FixInvalidImages_ImagesInX,
            GUI_Settings_FixInvalidImages_InvalidImageRepairToolFailedWithMsg,
            GUI_Settings_FixInvalidImages_OperationXFailedWithMsg,
            GUI_Settings_FixInvalidImages_OperationXStatusCurrentVsTotalVsPct,
            GUI_Settings_FixInvalidImages_OperationXWasCompleted,
            GUI_Settings_FixInvalidImages_OperationXWasCompletedWithMsg,
            GUI_Settings_FixInvalidImages_ProcessingImageData,
            GUI_Settings_FixInvalidImages_ProgressTitle,
            GUI_Settings_FixInvalidImages_ReportMessage,
            GUI_Settings_FixInvalidImages_ReportWindowTitle,
            GUI_Settings_FixInvalidImages_ThereWereFoundNoImagesToBeFixed,
            GUI_Settings_Groups_NotPossibleToAddADUserTOGroup,
            GUI_Settings_ImportConcurrency_Description,
            GUI_Settings_ImportConcurrency_GroupHeader,
            GUI_Settings_ImportConcurrency_Parallel,
            GUI_Settings_ImportConcurrency_Serial,
            GUI_Settings_MultiFactorAuthentication_GenerateSignInBackupCodes,
            GUI_Settings_MultiFactorAuthentication_MultiFactorSignInBackupCodes,
            GUI_Settings_MultiFactorAuthentication_OnlyUseMultiFactorToWebClientLogin,
            GUI_Settings_MultiFactorAuthentication_PleaseEnterAClientId,
            GUI_Settings_MultiFactorAuthentication_PleaseEnterAClientSecret,
            GUI_Settings_MultiFactorAuthentication_PleaseEnterAHost,
            GUI_Settings_MultiFactorAuthentication_PleaseEnterAnAuthenticationUrl,
            GUI_Settings_MultiFactorAuthentication_PleaseEnterAPassword,
            GUI_Settings_MultiFactorAuthentication_PleaseEnterAPort,
            GUI_Settings_MultiFactorAuthentication_PleaseEnterAScope,
            GUI_Settings_MultiFactorAuthentication_PleaseEnterAUserName,
            GUI_Settings_MultiFactorAuthentication_SendTestEmail,
            GUI_Settings_MultiFactorAuthentication_SmtpServer,
            GUI_Settings_MultiFactorAuthentication_TheSignInBackupCodesIsHidden,
            GUI_Settings_MultiFactorAuthentication_TheSpecifiedEmailIsNotAnValidEmailAddress,
            GUI_Settings_MultiFactorAuthentication_TheSpecifiedHostIsNotAValidURL,
            GUI_Settings_NoUserToMigrate,
            GUI_Settings_PasswordPolicy_AccountLockout,
            GUI_Settings_PasswordPolicy_Attempts,
            GUI_Settings_PasswordPolicy_ComplexityRequirements,
            GUI_Settings_PasswordPolicy_ComplexityRequirementsDescription,
            GUI_Settings_PasswordPolicy_ComplexityRequirementsLowercase,
            GUI_Settings_PasswordPolicy_ComplexityRequirementsNumbers,
            GUI_Settings_PasswordPolicy_ComplexityRequirementsSpecialCharacters,
            GUI_Settings_PasswordPolicy_ComplexityRequirementsUppercase,
            GUI_Settings_PasswordPolicy_EnableAccountLockout,
            GUI_Settings_PasswordPolicy_EnablePasswordExpiry,
            GUI_Settings_PasswordPolicy_EnablePasswordExpiryAfterDaysUnit,
            GUI_Settings_PasswordPolicy_EnablePasswordExpiryRequireChange,
            GUI_Settings_PasswordPolicy_EnablePasswordExpiryRequireChangeDescription,
            GUI_Settings_PasswordPolicy_ExpiryHeader,
            GUI_Settings_PasswordPolicy_FailedAttemptsBeforeLockout,
            GUI_Settings_PasswordPolicy_ForceChangePasswordConfirm,
            GUI_Settings_PasswordPolicy_ForceChangePasswordTitle,
            GUI_Settings_PasswordPolicy_LockoutDuration,
            GUI_Settings_PasswordPolicy_MinimumPasswordLength,
            GUI_Settings_PasswordPolicy_MinimumPasswordLengthDescription,
            GUI_Settings_PasswordPolicy_MinimumPasswordLengthUnit,
            GUI_Settings_PasswordPolicy_Minutes,
            GUI_Settings_RebuildRelatedSortOrders,
            GUI_Settings_RebuildRelatedSortOrdersCancelled,
            GUI_Settings_RebuildRelatedSortOrdersSuccess,
            GUI_Settings_Support_FindInvalidImages,
            GUI_Settings_Support_FixInvalidImages,
            GUI_Settings_Support_UpdateImageMetadata,
            GUI_Settings_Support_UpdateStatistics,
            GUI_Settings_Translation_ActiveService,
            GUI_Settings_Translation_AddNewGlossaryDefinition,
            GUI_Settings_Translation_APIKey,
            GUI_Settings_Translation_Close,
            GUI_Settings_Translation_CreationTime,
            GUI_Settings_Translation_DeepLApiKeyTypeFree,
            GUI_Settings_Translation_DeepLApiKeyTypePro,
            GUI_Settings_Translation_Delete,
            GUI_Settings_Translation_Edit,
            GUI_Settings_Translation_EntryCount,
            GUI_Settings_Translation_Glossary,
            GUI_Settings_Translation_GlossaryId,
            GUI_Settings_Translation_GlossaryName,
            GUI_Settings_Translation_GlossaryStatus,
            GUI_Settings_Translation_GlossaryType,
            GUI_Settings_Translation_GlossaryTypeCommaSeparated,
            GUI_Settings_Translation_GlossaryTypeTabularSeparated,
            GUI_Settings_Translation_InvalidGlossaryDefinition,
            GUI_Settings_Translation_Language,
            GUI_Settings_Translation_SourceLanguage,
            GUI_Settings_Translation_TargetLanguage,
            GUI_Settings_Translation_TheFollowingLanguageCombinationsHaveDuplicatesUseLatest,
            GUI_Settings_Translation_TheGlossaryLanguageCanNotBeEmpty,
            GUI_Settings_Translation_TheGlossaryNameCanNotBeEmpty,
            GUI_Settings_Translation_Translations,
            GUI_Settings_Translation_TranslationService,
            GUI_Settings_Translation_TranslationServiceNone,
            GUI_Settings_Translation_Validation_DeepLAPIKeyMissing,
            GUI_Settings_Translation_Validation_Error,
            GUI_Settings_Translation_Validation_GoogleTranslateAPIKeyMissing,
            GUI_Settings_Translation_View,
            GUI_Settings_UpdateImageMetadata_BinariesWereUpdatedButSomeFailed,
            GUI_Settings_UpdateImageMetadata_BinariesWereUpdatedWithCountOfUpdated,
            GUI_Settings_UpdateImageMetadata_FailedBinaryErrorMsg,
            GUI_Settings_UpdateImageMetadata_FailedBinaryInfoMsg,
            GUI_Settings_UpdateImageMetadata_FoundNoBinariesForMetadataSync,
            GUI_Settings_UpdateImageMetadata_FoundXBinariesForMetadataSync,
            GUI_Settings_UpdateImageMetadata_MisingImageMetadataWasUpdated,
            GUI_Settings_UpdateImageMetadata_ProcessedBinaries0OfTotal,
            GUI_Settings_UpdateImageMetadata_ProcessedBinariesCountVsTotalAndPct,
            GUI_Settings_UpdateImageMetadata_ProgressTitle,
            GUI_Settings_UpdateImageMetadata_SearchingForBinariesWithoutImageMetadata,
            GUI_Settings_UpdateImageMetadata_SomeDataUpdatedButOperationCancelled,
            GUI_Settings_UpdateImageMetadata_UpdateFailedWindowTitle,
            GUI_Settings_UpdateImageMetadata_UpdateFinishedWindowTitle,
            GUI_Settings_UpdateImageMetadata_UpdateOfMetadataFailed,
            GUI_SetUserPasswordWindow_ConfirmNewPassword,
            GUI_SetUserPasswordWindow_GroupBoxName,
            GUI_SetUserPasswordWindow_NewPassword,
            GUI_SetUserPasswordWindow_Title,
            GUI_SystemInformation_SystemInformation,
            GUI_SystemInformationGroupBox_AllRightsReserved,
            GUI_SystemInformationGroupBox_ConnectionVersion,
            GUI_SystemInformationGroupBox_Copyright,
            GUI_SystemInformationGroupBox_Database,
            GUI_SystemInformationGroupBox_EndUserLicenseAgreement,
            GUI_SystemInformationGroupBox_ImportLogs,
            GUI_SystemInformationGroupBox_RenraroVersion,
            GUI_SystemInformationGroupBox_Privacy,
            GUI_SystemInformationGroupBox_PrivacyPolicy,
            GUI_SystemInformationGroupBox_Server,
            GUI_SystemInformationGroupBox_SystemInfo,
            GUI_SystemInformationGroupBox_ViewEULA,
            GUI_TaskDialog_New,
            GUI_TheNodeAlreadyExistsInTheView,
            GUI_ThisConfigurationCannotbeMovedHereAsItClashesWithExistingConfigurations,
            GUI_ThisTypeCannotBeAddedBecauseItIsAlreadyDefinedInTheConfiguration,
            GUI_TopMenu_Administration_Administration,
            GUI_TopMenu_Administration_SectionDesignerButtonCaption,
            GUI_TopMenu_ImportExport_ExportLogs,
            GUI_TopMenu_ImportExport_ImportData,
            GUI_TopMenu_ImportExport_ImportDataLegacy,
            GUI_TopMenu_ImportExport_ImportExport,
            GUI_TopMenu_ImportExport_ImportLogs,
            GUI_TopMenu_SupplierPortal,
            GUI_TopMenu_Tools_ContextSensibleSelectablesButtonCaption,
            GUI_TopMenu_Tools_ContextSensibleSelectablesUnableToAccess,
            GUI_TopMenu_Tools_ContextSensibleSelectablesUnableToAccessNoRights,
            GUI_TopMenu_Tools_ExecuteActionsButtonCaption,
            GUI_TopMenu_Tools_HelpButtonCaption,
            GUI_TopMenu_Tools_ReportsButtonCaption,
            GUI_TopMenu_Tools_SchedulingButtonCaption,
            GUI_TopMenu_Tools_SystemInformationButtonCaption,
            GUI_TopMenu_Tools_Tools,
            GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Collapse,
            GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Expand,
            GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Filter,
            GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Refresh,
            GUI_TreeListWithCheckboxes_ToolbarButtonCaption_ToggleAll,
            GUI_TreeListWithCheckboxes_ToolbarButtonCaption_ToggleVisible,
            GUI_TypeConfiguration_RemoveDefaultValues,
            GUI_TypeConfiguration_UnableToAddFeature,
            GUI_TypeConfiguration_UnableToUpdateFeature,
            GUI_TypeConfiguration_YouCannotChooseMoreThanOneFeatureForTheCompactViewWithTheDataTypeImage,
            GUI_TypeConfiguration_YouCannotChooseMoreThanThreeFeatureForTheCompactView,
            GUI_TypeConfiguration_YouCannotChooseMoreThanTwoFeatureForTheCompactView,
            GUI_TypesTree_ImportFeatureDataMenuItem,
            GUI_UserLogin_LogIn,
            GUI_UserLogin_LogInWithSSO,
            GUI_UserLogin_Password,
            GUI_UserLogin_RememberMe,
            GUI_UserLogin_UserID,
            GUI_Users_MigrateUser,
            ImageHandler_ImageGlueNotSupportedImageFormatLoadError,
            ImageHandler_ImageLoadOperationName,
            ImageHandler_ImageMagickImageFormatIsNotReadableError,
            ImageHandler_ImageMagickImageFormatIsNotWritableError,
            ImageHandler_ImageSaveOperationName,
            ImageHandler_UnsuportedColorProfileError,
            ImageHandler_UnsuportedColorSystemError,
            ImageHandler_UnsuportedFitError,
            ImageHandler_UsnsuportedImageMagickImageFormatError,
            ImageHandler_WatermarkLoadError,
            Import_AssetFileMustBeZipFile,
            Import_FileNotValid,
            Import_SourceFileMustBeExcelFile,
            Import_Validation_ColumnMapTypeError,
            Import_Validation_DisableValidationNotAllowed,
            Import_Validation_FeatureNotValid,
            Import_Validation_FileParameterNotValid,
            Import_Validation_FirstDataRowNumberNotValid,
            Import_Validation_KeyColumnNumberIncorrect,
            Import_Validation_OptionNotValid,
            ImportActionParams_Validation_ExistingActionHandling,
            InformationGroup_Delete_Error,
            InformationGroup_Delete_ErrorIdUsedByFeature,
            InformationGroup_Delete_ErrorUnknownId,
            InformationGroup_Insert_Error,
            InformationGroup_Update_Error,
            InformationGroup_Update_ErrorUnknownId,
            InformationGroup_Validation_CaptionWithNoLanguage,
            InformationGroup_Validation_GroupTypeNotValid,
            InformationGroup_Validation_IdNotValid,
            InformationGroup_Validation_NoLanguageCaptions,
            InformationGroup_Validation_UserGroupPermissionExistForNonSecurityGroup,
            InformationGroup_Validation_UserGroupPermissionWithNoId,
            InformationGroup_Validation_UserPermissionExistForNonSecurityGroup,
            InformationGroup_Validation_UserPermissionWithNoId,
            InvalidImageFixer_DidNotFindAnyImagesForFixing,
            InvalidImageFixer_DidNotFindAnyImagesForProcessing,
            InvalidImageFixer_FailedWithErrorMsg,
            InvalidImageFixer_WasCancelled,
            ItemTriggers_Action,
            ItemTriggers_ActionInput,
            ItemTriggers_ActionsExecutionQueueId,
            ItemTriggers_AFeatureIsNotSpecified,
            ItemTriggers_AGroupIsNotSpecified,
            ItemTriggers_AnActionIsNotSpecified,
            ItemTriggers_AndLowerCase,
            ItemTriggers_AnItemIsNotSpecified,
            ItemTriggers_AnyLanguage,
            ItemTriggers_Anyone,
            ItemTriggers_ApplyThisTriggerOn,
            ItemTriggers_AreYouSureYouWantToDeleteTheSelectedEventTrigger,
            ItemTriggers_AtLeastOneActionMustBeAdded,
            ItemTriggers_AtLeastOneTriggerMustBeAdded,
            ItemTriggers_AValueForTheFromIsNotSpecified,
            ItemTriggers_AValueForTheToIsNotSpecified,
            ItemTriggers_AValueIsNotSpecified,
            ItemTriggers_BaseFeature,
            ItemTriggers_BaseFeatureMustBeSupplied,
            ItemTriggers_ClickAnUnderlinedValueToEdit,
            ItemTriggers_ConfirmDeletion,
            ItemTriggers_CreatedDate,
            ItemTriggers_CreateItemTrigger,
            ItemTriggers_Date,
            ItemTriggers_DateFeature,
            ItemTriggers_Days,
            ItemTriggers_Delete,
            ItemTriggers_DeleteValueInFeatureInLanguage,
            ItemTriggers_DeleteValueInSpecificFeature,
            ItemTriggers_Description,
            ItemTriggers_Details,
            ItemTriggers_Disable,
            ItemTriggers_Edit,
            ItemTriggers_EditItemTrigger,
            ItemTriggers_Enable,
            ItemTriggers_Enabled,
            ItemTriggers_EnterValue,
            ItemTriggers_Execute,
            ItemTriggers_ExecuteAction,
            ItemTriggers_ExecutionStarted,
            ItemTriggers_ExecutionStatus,
            ItemTriggers_Feature,
            ItemTriggers_FeatureIsMissing,
            ItemTriggers_FeatureLowerCase,
            ItemTriggers_FilterFrom,
            ItemTriggers_FilterTo,
            ItemTriggers_General,
            ItemTriggers_GroupLowerCase,
            ItemTriggers_Id,
            ItemTriggers_IfAnyValueInFeature,
            ItemTriggers_IfAnyValueInSpecificFeature,
            ItemTriggers_IfNotSpecificValueInSpecificFeature,
            ItemTriggers_IfNoValueInFeature,
            ItemTriggers_IfNoValueInSpecificFeature,
            ItemTriggers_IfSpecificValueInSpecificFeature,
            ItemTriggers_IfValueInFeatureInLanguageIsGreaterThanValue,
            ItemTriggers_IfValueInFeatureInLanguageIsLessThanValue,
            ItemTriggers_IfValueInFeatureInLanguageIsNotValue,
            ItemTriggers_IfValueInFeatureInLanguageIsValue,
            ItemTriggers_IfValueInSpecificFeatureIsGreaterThanSpecificNumber,
            ItemTriggers_IfValueInSpecificFeatureIsLessThanSpecificNumber,
            ItemTriggers_InLowerCase,
            ItemTriggers_InstanceId,
            ItemTriggers_ItemTrigger,
            ItemTriggers_ItemTriggerElements,
            ItemTriggers_ItemTriggers,
            ItemTriggers_ItemTriggersIsDisabled,
            ItemTriggers_ItemTriggersIsEnabled,
            ItemTriggers_ItemTriggersLog,
            ItemTriggers_Language,
            ItemTriggers_LanguageIsNotSpecified,
            ItemTriggers_Log,
            ItemTriggers_LogLevel,
            ItemTriggers_LogMessageKind,
            ItemTriggers_LogSource,
            ItemTriggers_Message,
            ItemTriggers_ModifiedBy,
            ItemTriggers_ModifiedDate,
            ItemTriggers_MoveDown,
            ItemTriggers_MoveUp,
            ItemTriggers_Name,
            ItemTriggers_NameMustBeSupplied,
            ItemTriggers_New,
            ItemTriggers_NoId,
            ItemTriggers_NumberLowerCase,
            ItemTriggers_OrLowerCase,
            ItemTriggers_PlusMinusdays,
            ItemTriggers_Priority,
            ItemTriggers_Refresh,
            ItemTriggers_SecurityGroup,
            ItemTriggers_SelectAFeatureBeforeSelectingAValue,
            ItemTriggers_ShowInExternalEditor,
            ItemTriggers_Source,
            ItemTriggers_Step1SelectBaseFeature,
            ItemTriggers_Step2AddTriggers,
            ItemTriggers_Step3AddConditionsOptional,
            ItemTriggers_Step4AddActivities,
            ItemTriggers_TheDatatypeFeatureDataTypeIsNotSupported,
            ItemTriggers_TheItemTriggersIsDisabledGoToSettingsToEnableItemTriggers,
            ItemTriggers_Time,
            ItemTriggers_Timestamp,
            ItemTriggers_TopViewGroup,
            ItemTriggers_UnknownItemTriggerStatus,
            ItemTriggers_Unnamed,
            ItemTriggers_UpdateValueInDateFeatureToDaysFromNow,
            ItemTriggers_UpdateValueInFeatureInLanguageToValue,
            ItemTriggers_UpdateValueInFeatureInLanguageToValueDaysFromNow,
            ItemTriggers_UpdateValueInSpecificFeature,
            ItemTriggers_ValidationError,
            ItemTriggers_ValueLowerCase,
            ItemTriggers_ViewGroup,
            ItemTriggers_WhenItemIsCreated,
            ItemTriggers_WhenItemIsCreatedByUser,
            ItemTriggers_WhenItemIsDeleted,
            ItemTriggers_WhenItemIsDeletedByUser,
            ItemTriggers_WhenValueIsAddedInFeatureInLanguage,
            ItemTriggers_WhenValueIsAddedInSpecificFeature,
            ItemTriggers_WhenValueIsDeletedInFeatureInLanguage,
            ItemTriggers_WhenValueIsDeletedInSpecificFeature,
            ItemTriggers_WhenValueIsUpdatedInAnyFeature,
            ItemTriggers_WhenValueIsUpdatedInAnyFeatureByUser,
            ItemTriggers_WhenValueIsUpdatedInAnyFeatureInInformationGroup,
            ItemTriggers_WhenValueIsUpdatedInFeatureInLanguage,
            ItemTriggers_WhenValueIsUpdatedInFeatureInLanguageFromValue,
            ItemTriggers_WhenValueIsUpdatedInFeatureInLanguageFromValueToValue,
            ItemTriggers_WhenValueIsUpdatedInFeatureInLanguageToValue,
            ItemTriggers_WhenValueIsUpdatedInSpecificFeature,
            ItemTriggers_WhenValueIsUpdatedInSpecificFeatureFromToValues,
            ItemTriggers_WhenValueIsUpdatedInSpecificFeatureFromValue,
            ItemTriggers_WhenValueIsUpdatedInSpecificFeatureToValue,
            ItemWithFilteredValuesControlledFeatureValidationError,
            ItemWithFilteredValuesControllingFeatureValidationError,
            ItemWithNoValueText,
            Job_Cancelled,
            Job_JobWasCancelled,
            Job_NoName,
            JobActionExecuteAction_AssetIdsMustBeSet,
            JobActionExecuteAction_ParametersMustBeSet,
            JobActionExecuteAction_WhenJobIsToExecuteActionIdMustBeSet,
            JobActionExecuteAction_WhenJobIsToExecuteFeatureIdMustBeSet,
            JobActionExecuteAction_WhenJobIsToExecuteTemplateIdMustBeSet,
            JobActionExecuteAction_WhenMakingJobWhicLogsForXActionsXMustBeSetToValueMoreThanOne,
            JobActionPublication_WhenJobIsToExecutePublication_CatalogBaseTypeIdMustBeSet,
            JobActionPublication_WhenJobIsToExecutePublication_CatalogItemIdMustBeSet,
            JobActionPublication_WhenJobIsToExecutePublication_DataBaseTypeIdMustBeSet,
            JobActionPublication_WhenJobIsToExecutePublication_PublicationIdMustBeSet,
            JobActionReport_WhenJobIsToExecuteReport_AndCustomImageQualityIsSetThenCustomDpiMustAlsoBeSet,
            JobActionReport_WhenJobIsToExecuteReport_ContextItemIDsMustBeSet,
            JobActionReport_WhenJobIsToExecuteReport_ImageQualityMustBeSet,
            JobActionReport_WhenJobIsToExecuteReport_LanguageMustBeSet,
            JobActionReport_WhenJobIsToExecuteReport_ReportIdMustBeSet,
            JobActionReport_WhenJobIsToExecuteReport_StreamFormatMustBeSet,
            /// <summary>
            /// Lookups go by name, never by number. Reordering members within the enum leaves every
            /// translation in place, and only the implicit numbers change.
            /// </summary>
            JobFactory_ContextX,
            JobFactory_CountNoOfBytesInFile,
            JobFactory_CreateRandomByteArray,
            JobFactory_CreatesByteArrayOfXRandomBytes,
            JobFactory_DoesMultipleJobActionsInSameJob,
            JobFactory_DownloadAssets,
            JobFactory_ExecuteActionXIdY,
            JobFactory_ExecuteAiTemplateName,
            JobFactory_ExportingSupplierItems,
            JobFactory_ForEverySecLineIsLoggedAndThisJobRunsForXSecs,
            JobFactory_GenerateExportReportDataX,
            JobFactory_GeneratePefionExportActions,
            JobFactory_GeneratePefionExportReportDataWithNameXAndReturnIt,
            JobFactory_GeneratePefionReportWithNameXAndReturnIt,
            JobFactory_GenerateRenraroPublicationWithNameXAndReturnIt,
            JobFactory_GenerateRenraroReportWithNameXThisReportCanOnlyBeOpenedEtc,
            JobFactory_GeneratePublicationX,
            JobFactory_GenerateReportX,
            JobFactory_GenerateReportXWindowsClientOnly,
            JobFactory_ImportFileX,
            JobFactory_ImportingStandardItems,
            JobFactory_ImportingSupplierItems,
            JobFactory_ImportTypeX,
            JobFactory_LogForXSecs,
            JobFactory_ParametersUsed,
            JobFactory_Ping,
            JobFactory_RunRenraroQuery,
            JobFactory_RunsForXSecsAfterWhichItFails,
            JobFactory_RunsRenraroActionWithIdXAndReturnsItsResult,
            JobFactory_RunsRenraroAiTemplate,
            JobFactory_RunsRenraroQueryAndReturnsItWithItsResult,
            JobFactory_ThisJobCheckIfAppServerCanAnswer,
            JobFactory_ThisJobCountsHowManyBytesThereAreInASingleFile,
            JobGlobalSettingsDialog_Advanced,
            JobGlobalSettingsDialog_Alerts,
            JobGlobalSettingsDialog_AutomaticallyDownloadJobResults,
            JobGlobalSettingsDialog_Condensed,
            JobGlobalSettingsDialog_ControlsForHowLongAnAlertIsShown,
            JobGlobalSettingsDialog_ControlsWhenAlertsAreShownForJobs,
            JobGlobalSettingsDialog_Expanded,
            JobGlobalSettingsDialog_ForHowManySeconds,
            JobGlobalSettingsDialog_IfCheckedTheClientWillAutomaticallyDownloadResultsOfAllJobsEtc,
            JobGlobalSettingsDialog_IfCheckedTheGridsInTheJobViewerAreRefreshedEtc,
            JobGlobalSettingsDialog_JobResults,
            JobGlobalSettingsDialog_JobsViewer,
            JobGlobalSettingsDialog_PickWhichViewModeTheJobViewerIsInitiallyShownWith,
            JobGlobalSettingsDialog_ViewModeWhenOpeningJobViewer,
            JobGlobalSettingsDialog_WhichAlertsToShow,
            JobGlobalSettingsDialog_WindowsClient,
            Jobs_ShowInExternalEditor,
            JobSettings_JobSettingsMustHaveNumberOfRetryAttemptsSetToNmuberBetween0And10,
            JobSettings_WhenRetryingJobSettingsRetryAfterSetToNumberBetween0AndX,
            JobSettingsDialog_AdvancedSettings,
            JobSettingsDialog_AppServer,
            JobSettingsDialog_AppServerAndJobViewerSettings,
            JobSettingsDialog_ControlsHowMuchLoggingAppServerDoesWhenWorkingAndDetails,
            JobSettingsDialog_ControlsHowOftenAppServerChecksForNewJobsDefaultIsEverySec,
            JobSettingsDialog_ControlsHowOftenAppServerWritesLogEntriesToDbDefaultIsEverySec,
            JobSettingsDialog_ControlsHowOftenJobsAreRefreshedFromDbAndDescription,
            JobSettingsDialog_EnableAutoRefreshOfGridsWhenOpeningJobViewer,
            JobSettingsDialog_HowOftenAreJobLogEntriesWrittenToDb,
            JobSettingsDialog_HowOftenIsDbCheckedForJobs,
            JobSettingsDialog_IfCheckedGridsInJobViewerAreRefreshedWhenJobsAreRefreshedFromDb,
            JobSettingsDialog_IfCheckedJobViewerWillShowLogGridWhenOpened,
            JobSettingsDialog_LogLevel,
            JobSettingsDialog_Secs,
            JobSettingsDialog_ShowLogWhenOpeningJobViewer,
            JobSettingsDialog_TimeBetweenRefreshesOfJobsFromDb,
            JobSettingsDialog_UserClient,
            /// <summary>
            /// A segment after an underscore may start with a digit, as here. A property
            /// "10SecondJob" nested under "JobsViewer" flattens to this name, while the identifier
            /// as a whole still starts with a letter, as C# requires.
            /// </summary>
            JobsViewer_10SecondJob,
            JobsViewer_AutoRefresh,
            JobsViewer_ClearCompleted,
            JobsViewer_CondensedView,
            JobsViewer_CountBytesOf200MbFile,
            JobsViewer_CountBytesOf50MbFile,
            JobsViewer_Create200MbByteArray,
            JobsViewer_Create50MbByteArray,
            JobsViewer_DebugJobs,
            JobsViewer_DeleteAllCompletedJobsForUserX,
            JobsViewer_DeleteJobX,
            JobsViewer_DownloadCompleted,
            JobsViewer_JobCannotBeDeletedSinceItIsCreatedOrRunning,
            JobsViewer_JobCouldNotBeDeletedDueToFollowingDbErrorX,
            JobsViewer_Jobs,
            JobsViewer_JobsDoingMultipleJobActions,
            JobsViewer_JobsLoggingFor10SecsAndFailing,
            JobsViewer_JobsViewer,
            JobsViewer_Log,
            JobsViewer_PdfReport,
            JobsViewer_Ping,
            JobsViewer_PleaseConfirmDelete,
            JobsViewer_Refresh,
            JobsViewer_RunAllAboveTestJobs,
            JobsViewer_RunATestImport,
            JobsViewer_RunATestStandardItemsImport,
            JobsViewer_RunATestSupplierItemsImport,
            JobsViewer_RunTestRenraroQuery,
            JobsViewer_Settings,
            Language_AddLanguage,
            Language_INDDoesNotCountAsLicensedLanguage,
            Language_RemoveLanguage,
            Language_RemoveLanguageFromOrganization,
            /// <summary>
            /// A language record only holds the ids its file names. For an id missing from the
            /// file, getTranslationDataForTransId builds a fresh record on every call and never
            /// stores it, so the English fallback is rebuilt each time such a message is requested.
            /// </summary>
            LicenseException_DefaultCaption,
            LicenseException_InvalidLicenseType,
            LicenseException_LicensedNumberOfSuppliersExceededCaption,
            LicenseException_LicensedNumberOfSuppliersExceededMessage,
            LicenseException_LicensedUserLimitReachedCaption,
            LicenseException_LicensedUserLimitReachedMessage,
            LicenseException_LicenseExpired,
            LicenseException_LicenseNotValidForTheGivenVersion,
            LicenseException_LoggingHasBeenDisabledCaption,
            LicenseException_LoggingHasBeenDisabledMessage,
            LicenseException_NoLicenseToRunSystem,
            LicenseException_OnlyAdministratorsCanLogInWhileLicenseTermsHaventBeenMet,
            LicenseException_YouAreTryingToLoadAnOutdatedLicense,
            LicenseException_YouHaveExceededTheNumberOfLanguagesCaption,
            LicenseException_YouHaveExceededTheNumberOfLanguagesMessage,
            LicenseException_YouHaveExceededTheNumberOfLanguagesPleaseRemoveSomeBeforeAddingNew,
            LicenseException_YouHaveExceededTheNumberOfLicensedDashboardWidgetsCaption,
            LicenseException_YouHaveExceededTheNumberOfLicensedDashboardWidgetsMessage,
            LicenseException_YouHaveExceededTheNumberOfLicensedEditorsCaption,
            LicenseException_YouHaveExceededTheNumberOfLicensedEditorsMessage,
            LicenseException_YouHaveExceededTheNumberOfLicensedFeatureDefinitionsCaption,
            LicenseException_YouHaveExceededTheNumberOfLicensedFeatureDefinitionsMessage,
            LicenseException_YouHaveExceededTheNumberOfLicensedReadersCaption,
            LicenseException_YouHaveExceededTheNumberOfLicensedReadersMessage,
            LicenseException_YouHaveExceededTheNumberOfLicensedUsersCaption,
            LicenseException_YouHaveExceededTheNumberOfLicensedUsersMessage,
            LicenseException_YouHaveExceededTheNumberOfSkusCaption,
            LicenseException_YouHaveExceededTheNumberOfSkusMessage,
            LicenseManagement_AreYouSureYouWantToDiscardTheLoadedLicenseFile,
            LicenseManagement_BigCommerceConnector,
            LicenseManagement_CancelLoadedLicenseFile,
            LicenseManagement_ContentStore,
            LicenseManagement_Empty,
            LicenseManagement_FilteredValues,
            LicenseManagement_InvalidLicenseHolderNameMessage,
            LicenseManagement_InvalidLicenseKeyMessage,
            LicenseManagement_ItemCreator,
            LicenseManagement_ItemTriggers,
            LicenseManagement_ItemVersioning,
            LicenseManagement_LicenseManagement,
            LicenseManagement_LicenseNeverExpires,
            LicenseManagement_LicenseNotFoundMessage,
            LicenseManagement_LicenseNotLoaded,
            LicenseManagement_LoadLicenseFile,
            LicenseManagement_NoLicenseLoaded,
            LicenseManagement_NumberOfContentStores,
            LicenseManagement_RenraroRequiresValidLicenseWhichWasNotLoadedDoYouWantToExitRenraro,
            LicenseManagement_RenraroWillRestartInOrderToApplyYourChanges,
            LicenseManagement_RestartingRenraro,
            LicenseManagement_TenantDomainName,
            LicenseManagement_Unlimited,
            LicenseManagement_UpdateLicense,
            MetaData_ConnectionToDBFailed,
            MultiFactorAuthentication_CannotSignInDueToMissingOrInvalidEmail,
            MultiFactorAuthentication_EnterTheSignInCodeToContinue,
            MultiFactorAuthentication_Login,
            MultiFactorAuthentication_RenraroMultiFactorAuthenticationEmail,
            MultiFactorAuthentication_SignInBackupCodeIsGenerated,
            MultiFactorAuthentication_SignInCode,
            MultiFactorAuthentication_SignInCodeMfaEmailBody,
            MultiFactorAuthentication_TestEmailHasBeenSent,
            MultiFactorAuthentication_TestEmailHasBeenSentToYourEmailUserEmailSuccessfully,
            MultiFactorAuthentication_TestEmailHasNotBeenSent,
            MultiFactorAuthentication_TestEmailHasNotBeenSentToYourUserEmailEmail,
            MultiFactorAuthentication_TheMaximumNumberOfAttemptsHasBeenReached,
            MultiFactorAuthentication_TheNewSignInBackupCodeIsGeneratedStoreTheCodesASafePlace,
            MultiFactorAuthentication_TheSignInCodeIsExpired,
            MultiFactorAuthentication_TheSignInCodeIsNotCorrect,
            MultiFactorAuthentication_TheSignInCodeIsNotValidAnymore,
            MultiFactorAuthentication_TheSmtpServer,
            MultiFactorAuthentication_TheSmtpServerIsNotValid,
            MultiFactorAuthentication_TheUserHasNoEmail,
            MultiFactorAuthentication_ThisIsATestMail,
            MultiFactorAuthentication_YourMultiFactorSignInCode,
            MultiFactorAuthentication_YourUserHasNoEmailAddAnEmailToYourUserUnderUserSettings,
            /// <summary>
            /// Repeating a segment is allowed. A property "Multiple" nested in a property
            /// "Multiple", or a single top-level "Multiple_Multiple", both flatten to this name.
            /// </summary>
            Multiple_Multiple,
            Notifications_FormerOrganization,
            Notifications_FormerUser,
            Notifications_TheItemIdOrTheSupplierItemIdMustBeSet,
            Notifications_TheUserIdMustBeSetForAnItemNotification,
            Notifications_TheUserIdOrTheOrganizationIdMustBeSetForASupplierItemNotification,
            Notifications_YouCanOnlyCreateOrEditYourOwnNotification,
            OData_Error_UnsupportedObjectNotAnArray,
            OData_Error_UnsupportedObjectNotPrimitiveType,
            Organization_Organization,
            Organization_UnableToRemoveLanguageFromOrganizationBecauseTheOrganizationOnlyHasOneLanguageAssigned,
            /// <summary>
            /// A name without an underscore can only come from a top-level property that holds a
            /// string, because every level of nesting adds a "_" to the flattened key.
            /// </summary>
            PASLogLevelDebug,
            PASLogLevelError,
            PASLogLevelInfo,
            PASLogLevelNone,
            PASLogLevelWarning,
            RenraroQuery_AttributeAreNotSupportedInSimpleMode,
            RenraroQuery_OnlyOneFeatureInTheFromClauseIsSupportedInSimpleMode,
            RenraroQuery_OnlyOneViewAreSupportedInSimpleMode,
            RenraroQuery_OnlyRepositoryStandardInTheFromClauseIsSupportedInSimpleMode,
            RenraroQuery_OnlySelectQueriesAreSupportedInSimpleMode,
            RenraroQuery_TheQueryIsNotValid,
            RenraroQuery_TheViewConfigAreNotSupportedInSimpleMode,
            /// <summary>
            /// From here on the groups are not in alphabetical order with the ones above. Lookup is
            /// by name, so order only affects the implicit numbers.
            /// </summary>
            PGridSelectors_GridOptionsHeaderPanel_Available,
            PGridSelectors_GridOptionsHeaderPanel_Selected,
            /// <summary>
            /// Siblings such as PTableImport_LogType_Error and PTableImport_LogTypeEnum coexist in
            /// nested form. LogType is an object with an Error child, while LogTypeEnum is a
            /// separate string property beside it.
            /// </summary>
            PTableImport_AmbiguousSelectableValueHandling_Create,
            PTableImport_AmbiguousSelectableValueHandling_Fail,
            PTableImport_AmbiguousSelectableValueHandling_Ignore,
            PTableImport_AmbiguousSelectableValueHandlingEnum,
            PTableImport_ApplicationServerIsNotAvailable,
            PTableImport_BinaryCantRetrieveHandling_Fail,
            PTableImport_BinaryCantRetrieveHandling_Skip,
            PTableImport_BinaryCantRetrieveHandlingEnum,
            PTableImport_ClientNumberFormat_None,
            PTableImport_DateFormatEnum,
            PTableImport_DoesNotExistAnymore,
            PTableImport_DurationOfStep,
            PTableImport_DurationSinceStart,
            PTableImport_EmptyCellHandling_DeleteValues,
            PTableImport_EmptyCellHandling_KeepValues,
            PTableImport_EmptyCellHandlingEnum,
            PTableImport_FeatureToImportTo,
            PTableImport_ImportData,
            PTableImport_ImportDateFormat_None,
            PTableImport_ImportParametersUsedForJobId,
            PTableImport_IssueDuringQuickValidation,
            PTableImport_JobId,
            PTableImport_JobStopping,
            PTableImport_KeyColumnName,
            PTableImport_LoadData,
            PTableImport_LogType_Error,
            PTableImport_LogType_Info,
            PTableImport_LogType_Warning,
            PTableImport_LogTypeEnum,
            PTableImport_Message,
            PTableImport_MultiValueHandling_Merge,
            PTableImport_MultiValueHandling_Replace,
            PTableImport_MultiValueHandlingEnum,
            PTableImport_NewItemHandling_CreateItem,
            PTableImport_NewItemHandling_Fail,
            PTableImport_NewItemHandling_IgnoreItem,
            PTableImport_NewItemHandlingEnum,
            PTableImport_NoDataLoaded,
            PTableImport_NoFileSelected,
            PTableImport_NoKeyColumnsAvailableInData,
            PTableImport_NumberFormatEnum,
            PTableImport_QuickValidating,
            PTableImport_SelectBaseFeature,
            PTableImport_TimeStamp,
            PTableImport_UnknownSelectableValueHandling_Create,
            PTableImport_UnknownSelectableValueHandling_Fail,
            PTableImport_UnknownSelectableValueHandling_Ignore,
            PTableImport_UnknownSelectableValueHandlingEnum,
            PTableImport_UnknownSettingEnum,
            PTableImport_ValidationViolationHandling_CreateValue,
            PTableImport_ValidationViolationHandling_Fail,
            PTableImport_ValidationViolationHandling_IgnoreValue,
            PTableImport_ValidationViolationHandlingEnum,
            PublicationBL_AssemblingPages,
            PublicationBL_BuildIndexOneOftwo,
            PublicationBL_BuildIndexTwoOfTwo,
            PublicationBL_Finalizing,
            PublicationBL_InsertOptionalPages,
            PublicationBL_PublishingChapterX,
            PublicationContext_CatalogTemplateXWasNotFoundInReports,
            PublicationContext_RootItemInItemHierarchyMustBeCatalogItem,
            PublicationIndex_HandlingItemXofX,
            Readonly_Readonly,
            RemoteConnections_ConnectionCannotBeDeletedAsQueriesDependOnIt,
            RemoteConnections_ContextMenu_Add,
            RemoteConnections_ContextMenu_Delete,
            RemoteConnections_ContextMenu_Edit,
            RemoteConnections_DeleteRemoteConnectionMsg,
            RemoteConnections_DeleteRemoteConnectionMsgTitle,
            RemoteConnections_Title,
            RemoteConnectionSetup_ContextMenu_Db_Odbc,
            RemoteConnectionSetup_ContextMenu_Db_OleDbWithIntegratedSecurity,
            RemoteConnectionSetup_ContextMenu_Db_OleDbWithUserCredentials,
            RemoteConnectionSetup_ContextMenu_DbConnection,
            RemoteConnectionSetup_ContextMenu_Ftp_Ftp,
            RemoteConnectionSetup_ContextMenu_Ftp_Ftps,
            RemoteConnectionSetup_ContextMenu_Ftp_sFtp,
            RemoteConnectionSetup_ContextMenu_FtpConnection,
            RemoteConnectionSetup_ContextMenu_Odata_BasicAuth,
            RemoteConnectionSetup_ContextMenu_Odata_BearerTokenAuth,
            RemoteConnectionSetup_ContextMenu_Odata_NoAuth,
            RemoteConnectionSetup_ContextMenu_Odata_OauthImplicit,
            RemoteConnectionSetup_ContextMenu_Odata_OauthWithAuthCode,
            RemoteConnectionSetup_ContextMenu_Odata_SAP_Business_One,
            RemoteConnectionSetup_ContextMenu_Odata_WinAuthForLocalMachine,
            RemoteConnectionSetup_ContextMenu_Odata_WinAuthForLocalNetwork,
            RemoteConnectionSetup_ContextMenu_OdataConnection,
            RemoteConnectionSetup_ContextMenu_SmtpConnection_SmtpBasicAuthentication,
            RemoteConnectionSetup_ContextMenu_SmtpConnection_SmtpConnection,
            RemoteConnectionSetup_ContextMenu_SmtpConnection_SmtpOauthAuthenticationClientCredentialsToken,
            RemoteConnectionSetup_ContextMenu_SmtpConnection_SmtpOauthAuthenticationPasswordToken,
            RemoteConnectionSetup_ContextMenu_Url_BasicAuth,
            RemoteConnectionSetup_ContextMenu_Url_BearerToken,
            RemoteConnectionSetup_ContextMenu_Url_NoAuth,
            RemoteConnectionSetup_ContextMenu_Url_OAuthClientCredentials,
            RemoteConnectionSetup_ContextMenu_Url_OAuthRefreshTokenCredentials,
            RemoteConnectionSetup_ContextMenu_Url_OAuthResourceOwnerPasswordCredentials,
            RemoteConnectionSetup_ContextMenu_UrlConnection,
            RemoteConnectionSetup_Name,
            RemoteConnectionSetup_SaveButton,
            RemoteConnectionSetup_Title,
            RemoteConnectionSetup_Type,
            RemoteConnectionSetup_Validation_ConnectionStringTooLongMsg,
            RemoteConnectionSetup_Validation_InvalidConnectionMsg,
            RemoteConnectionSetup_Validation_RemoteConnectionNameAlreadyExistError,
            RemoteConnectionSetup_Validation_RemoteConnectionNameIsEmptyError,
            RemoteConnectionSetup_Validation_RemoteConnectionNameIsTooLongError,
            RemoteConnectionSetup_Validation_SavingFailedWindowTitle,
            RemoteQueries_ContextMenu_Add,
            RemoteQueries_ContextMenu_Delete,
            RemoteQueries_ContextMenu_Edit,
            RemoteQueries_DeleteRemoteQueryMsg,
            RemoteQueries_DeleteRemoteQueryMsgTitle,
            RemoteQueries_Title,
            RemoteQuerySetup_ExecutingQuery,
            RemoteQuerySetup_Insert,
            RemoteQuerySetup_Message,
            RemoteQuerySetup_RemoteConnection,
            RemoteQuerySetup_RemoteConnectionEditButton,
            RemoteQuerySetup_RemoteConnectionNewButton,
            RemoteQuerySetup_RemoteQueryName,
            RemoteQuerySetup_RemoteQueryType,
            RemoteQuerySetup_ReturnedRows,
            RemoteQuerySetup_SaveButton,
            RemoteQuerySetup_SelectStatement,
            RemoteQuerySetup_SetupXml,
            RemoteQuerySetup_TestButton,
            RemoteQuerySetup_Title,
            RemoteQuerySetup_Validation_RemoteConnectionIsNotsupportedByRemoteQuerySetupErrorMsg,
            RemoteQuerySetup_Validation_RemoteConnectionIsNotsupportedErrorMsg,
            RemoteQuerySetup_Validation_RemoteQueryConnectionErrorMsg,
            RemoteQuerySetup_Validation_RemoteQueryDoesNotHaveConnectionErrorMsg,
            RemoteQuerySetup_Validation_RemoteQueryNameIsEmptyError,
            RemoteQuerySetup_Validation_RemoteQueryNameIsTooLongError,
            RemoteQuerySetup_Validation_RemoteQuerySetupXmlIsNotValid,
            RemoteQuerySetup_Validation_SavingFailedWindowTitle,
            Remotes_ErrorInsertingRemoteToDb,
            Remotes_ErrorUpdatingRemote,
            Report_SuperQuery_AddInThrewAnExceptionWhenCallingOutput,
            Report_SuperQuery_AddsTableData,
            Report_SuperQuery_RunReport,
            Report_SuperQueryExport_InvalidExportFormatMessage,
            Reporting_AttachmentName,
            Reporting_NameAttachment,
            Reporting_Ok,
            /// <summary>
            /// Schedule_ and Scheduler_ are different prefixes. A leaf nested under "Scheduler"
            /// never matches a Schedule_ member, and the reverse holds too.
            /// </summary>
            Schedule_ScheduleMustHaveAStartTimeSupplied,
            Schedule_ScheduleMustHaveItsFrequencySet,
            Schedule_WhenAssigningOnlyRunFromTheOnlyRunToMustAlsoBeAssignedAndViceVersa,
            Schedule_WhenUsingDailyTheRecurEveryXDaysMustBeSetToANumberGreaterThanOrEqualTo1,
            Schedule_WhenUsingDaysOfMonthYouMustSupplyAtLeastOneDayOfAMonthToRun,
            Schedule_WhenUsingHourlyTheRecurEveryXHoursMustbeSetToANumberBetween1And23Hours,
            Schedule_WhenUsingMonthlyItMustBeChosenWhetherToRunOnDaysOrDaysOfWeek,
            Schedule_WhenUsingMonthlyYouMustSpecifyAtLeastOneMonthToRun,
            Schedule_WhenUsingSecondlyTheRecurEveryXSecondsMustBeSetToANumberGreaterThanOrEqualTo1,
            Schedule_WhenUsingWeekdaysOfMonthYouMustSupplyAtLeastOneDayOccurrence,
            Schedule_WhenUsingWeekdaysOfMonthYouMustSupplyAtLeastOneDayOfTheWeek,
            Schedule_WhenUsingWeeklyTheRecurEveryXWeeksMustBeSetToANumberGreaterThanOrEqualTo1,
            Schedule_WhenUsingWeeklyYouMustSpecifyAtLeastOneDayOfTheWeekThatItMayRun,
            Scheduler_CommandTimeoutDeleteBinaries,
            Scheduler_CommandTimeoutDeleteOldLogEntries,
            Scheduler_CommandTimeoutMustBeSpecified,
            Scheduler_CommandTimeoutPerIndexHandled,
            Scheduler_CommandTimeoutPerIndexUpdated,
            Scheduler_Days,
            Scheduler_DeleteBinaries,
            Scheduler_DeleteItemHistory,
            Scheduler_DeleteItemHistoryOlderThan,
            Scheduler_DeleteSystemLogEntries,
            Scheduler_DeleteSystemLogEntriesOlderThan,
            Scheduler_EmailOnFailedTaskMailTemplate,
            Scheduler_ExecuteAction,
            Scheduler_FragmentaionForReorganizeIsHigherThanThatForRebuild,
            Scheduler_HowManyDaysOldALogEntryShouldBeInOrderToBeDeleted,
            Scheduler_InvalidSchedule,
            Scheduler_LeastPageCountMustBeSpecified,
            Scheduler_LeastPageCountToRebuildOrReorganize,
            Scheduler_Pages,
            Scheduler_RebuildDatabaseIndices,
            Scheduler_RebuildFragmentationPercentageNeedsToBeSpecified,
            Scheduler_RebuildIndexWhenFragmentationIsAbove,
            Scheduler_ReorganizeFragmentationPercentageNeedsToBeSpecified,
            Scheduler_ReorganizeIndexWhenFragmentationIsAbove,
            Scheduler_RunOnce,
            Scheduler_SamplePercentageMustBeSpecified,
            Scheduler_SecondsAbbreviated,
            Scheduler_ShowSystemTasks,
            Scheduler_SynchronizeContentStores_FailedToLoadStores,
            Scheduler_SynchronizeContentStores_SyncAllStores,
            Scheduler_SynchronizeContentStores_SyncSelectedStores,
            Scheduler_SynchronizeDataToContentStores,
            Scheduler_SyncInactiveActiveDirectoryUsers,
            Scheduler_TestFailsAfterXSeconds,
            Scheduler_TestLogEverySecond,
            Scheduler_TestRunIndefinitely,
            Scheduler_UpdateDatabaseStatistics,
            Scheduler_UpdateLicenseTask,
            Scheduler_UpdateStatisticsWithRowSamplePercentage,
            Scheduler_UpdateWidget,
            Scheduler_WhenUsingUpdateWidgetAWidgetMustBeSelected,
            Scheduler_WidgetToUpdate,
            Scheduler_YouNeedToBeAnAdministratorToEditThisTask,
            SearchFilter_Any,
            SearchFilter_False,
            SearchFilter_Neutral,
            SearchFilter_True,
            Section_Delete_Error,
            Section_Delete_ErrorUnknownId,
            Section_Insert_Error,
            Section_Update_Error,
            Section_Update_ErrorUnknownId,
            Section_Validation_AccessUserGroupWithNoId,
            Section_Validation_AccessUserWithNoId,
            Section_Validation_CaptionWithNoLanguage,
            Section_Validation_FeatureNotValid,
            Section_Validation_IconTypeNotValid,
            Section_Validation_IdNotValid,
            Section_Validation_NoElement,
            Section_Validation_NoLanguageCaptions,
            Section_Validation_OrderNotValid,
            SectionElement_Validation_FeatureNotValid,
            SectionElement_Validation_SearchIdNotValid,
            SectionElement_Validation_TypeNotValid,
            Selectable_Selectable,
            Settings_Company_CompanyNameCanNotBeEmpty,
            Settings_PasswordRequirements_ExpiryAfterDays,
            Settings_PasswordRequirements_FailedAttemptsBeforeLockoutIsRequired,
            Settings_PasswordRequirements_LockoutDurationIsRequired,
            Settings_PasswordRequirements_MinFailedAttempts,
            Settings_PasswordRequirements_MinimumLength,
            Settings_PasswordRequirements_MinimumLengthNegative,
            SupplierPortal_Abbreviation,
            SupplierPortal_Active,
            SupplierPortal_AddSupplierIdentifiersToFeature,
            SupplierPortal_All,
            SupplierPortal_ApplicationServerNotAvailable,
            SupplierPortal_AreYouSureYouWantToDeleteOrganization,
            SupplierPortal_AreYouSureYouWantToDeleteOrganizationUser,
            SupplierPortal_AreYouSureYouWantToDiscardChanges2,
            SupplierPortal_AreYouSureYouWantToReplaceTemplateXInLanguageY,
            SupplierPortal_AssetPortal,
            SupplierPortal_ASupplierIdentifierItemIdMustBePickedForASupplier,
            SupplierPortal_AtLeastOneLanguageMustBePickedForASupplier,
            SupplierPortal_AUserMustBeInAnOrganization,
            SupplierPortal_AuthenticationServiceUrl,
            SupplierPortal_AutoAcceptSubmittedItems,
            SupplierPortal_AutoAcceptUpdatedValues,
            SupplierPortal_Body,
            SupplierPortal_CanCreateNewProducts,
            SupplierPortal_CanCreateNewUsers,
            SupplierPortal_CanEditDataInGrid,
            SupplierPortal_CanExportData,
            SupplierPortal_CanImportData,
            SupplierPortal_CanImportItems,
            SupplierPortal_CannotDeleteFeatureSinceInUserOnSupplierPortal,
            SupplierPortal_CantSendEmailSinceApplicationServerIsNotAvailable,
            SupplierPortal_Categories,
            SupplierPortal_CategoryFeature,
            SupplierPortal_CategoryFeatureHasNotBeenSelected,
            SupplierPortal_ClearTemplate,
            SupplierPortal_ConfirmRemovingCategoryFeature,
            SupplierPortal_ConfirmSwitchOfCategoryFeature,
            SupplierPortal_Copy,
            SupplierPortal_Cut,
            SupplierPortal_DefaultWorkMode,
            SupplierPortal_DeletingCategoriesOnAllOrganizations,
            SupplierPortal_DoingTestRendering,
            SupplierPortal_EditOrganization,
            SupplierPortal_EditOrganizationUser,
            SupplierPortal_EditSupplierPortal,
            SupplierPortal_EditWithDots,
            SupplierPortal_Email,
            SupplierPortal_EmailAddressIsAlreadyInUseByAnotherUser,
            SupplierPortal_EmailAddressIsInvalid,
            SupplierPortal_EmptyOrganizationAbbreviation,
            SupplierPortal_Error,
            SupplierPortal_ErrorMessageFromRazor,
            SupplierPortal_ExposedBaseFeatures,
            SupplierPortal_Filter,
            SupplierPortal_FilterFeature,
            SupplierPortal_FilterId,
            SupplierPortal_General,
            SupplierPortal_GeneralSettings,
            SupplierPortal_HasAccessToSupplierPortalFeature,
            SupplierPortal_Id,
            SupplierPortal_Inactive,
            SupplierPortal_InOrderToAllowAccessToTheSupplierPortalYouNeedToDoTheFollowing,
            SupplierPortal_InOrderToPickSupplierCategories,
            SupplierPortal_InsertBlankTemplate,
            SupplierPortal_InsertDefaultTemplate,
            SupplierPortal_InsertTag,
            SupplierPortal_InvalidOrganizationAbbreviation,
            SupplierPortal_IsHtml,
            SupplierPortal_KeyFeature,
            SupplierPortal_Language,
            SupplierPortal_Languages,
            SupplierPortal_Logo,
            SupplierPortal_MailSettings,
            SupplierPortal_MailSubjectInParenthesis,
            SupplierPortal_MailTemplate,
            SupplierPortal_MakeSureAValidColorIsSelected,
            SupplierPortal_MaximumNumberOfItemsAllowed,
            SupplierPortal_MaxNoOfSuppliersExceeded,
            SupplierPortal_MenuDelete,
            SupplierPortal_MenuEdit,
            SupplierPortal_MenuNew,
            SupplierPortal_MenuSendResetPasswordEmail,
            SupplierPortal_MenuSendWelcomeEmail,
            SupplierPortal_MenuSupplierPortal,
            SupplierPortal_MultiFactorAuthenticationMailTemplate,
            SupplierPortal_Name,
            SupplierPortal_NewMentionMailTemplate,
            SupplierPortal_NoAccessToSupplierPortal,
            SupplierPortal_NoColorPickedInParentheses,
            SupplierPortal_NoOrganizationId,
            SupplierPortal_NotConfigured,
            SupplierPortal_NoTemplateAssignedUsesDefaultTemplate,
            SupplierPortal_NotificationSmtpServer,
            SupplierPortal_Ok,
            SupplierPortal_OptionalInParentheses,
            SupplierPortal_Organization,
            SupplierPortal_OrganizationAbbreviation,
            SupplierPortal_OrganizationAbbreviationIsAlreadyInUse,
            SupplierPortal_OrganizationCanImportItems,
            SupplierPortal_OrganizationHasXUsersWichWillBeDeletedAsWell,
            SupplierPortal_OrganizationId,
            SupplierPortal_OrganizationName,
            SupplierPortal_OrganizationNameMayNotBeEmpty,
            SupplierPortal_Organizations,
            SupplierPortal_OrganizationsAndUsers,
            SupplierPortal_OrganizationUser,
            SupplierPortal_OrganizationUsers,
            SupplierPortal_OrgUserID,
            SupplierPortal_OrgUserStatus_Activated,
            SupplierPortal_OrgUserStatus_ActivationFailed,
            SupplierPortal_OrgUserStatus_Created,
            SupplierPortal_OrgUserStatus_ResetPasswordMailPending,
            SupplierPortal_OrgUserStatus_ResetPasswordMailSent,
            SupplierPortal_OrgUserStatus_WelcomeMailPending,
            SupplierPortal_OrgUserStatus_WelcomeMailSent,
            SupplierPortal_PasswordMustContainAtLeastOneDigitOrSpecialCharacter,
            SupplierPortal_Paste,
            SupplierPortal_PleaseConfirm,
            SupplierPortal_PleaseContactCompany,
            SupplierPortal_PleasePickASmtpClient,
            SupplierPortal_PrimaryColor,
            SupplierPortal_ProductFeature,
            SupplierPortal_Refresh,
            SupplierPortal_RenderingFailed,
            SupplierPortal_RenderingSuccessful,
            SupplierPortal_Roles,
            SupplierPortal_Scene_Category,
            SupplierPortal_Scene_Search,
            SupplierPortal_SchedulerSmtpServer,
            SupplierPortal_SecondaryColor,
            SupplierPortal_SelectACategoryFeatureOnCompany,
            SupplierPortal_SelectAProductFeatureOnCompany,
            SupplierPortal_SelectASupplierIdentifierFeatureOnCompany,
            SupplierPortal_SelectCategoriesForSupplier,
            SupplierPortal_SelectedLogoImageExceedsMaxSize,
            SupplierPortal_SelectedOrganizationDoesNotExist,
            SupplierPortal_SelectLanguagesForSupplier,
            SupplierPortal_SendEmail,
            SupplierPortal_SendResetPasswordEmail,
            SupplierPortal_SendResetPasswordEmailRequestedByUserInOrganization,
            SupplierPortal_SendTestEmail,
            SupplierPortal_SendToEmail,
            SupplierPortal_SendUserWelcomeEmailOnClose,
            SupplierPortal_SendWelcomeEmail,
            SupplierPortal_SendWelcomeEmailToUserFromOrganization,
            SupplierPortal_ServiceUrl,
            SupplierPortal_Settings_AddNewExposedBaseFeature,
            SupplierPortal_Settings_Delete,
            SupplierPortal_Settings_DisplayNames,
            SupplierPortal_Settings_Edit,
            SupplierPortal_Settings_EditExposedBaseFeature,
            SupplierPortal_Settings_ExposedBaseFeatures,
            SupplierPortal_Settings_NewExposedBaseFeature,
            SupplierPortal_ShowFullErrorMessage,
            SupplierPortal_StandardItemCannotBeLinked,
            SupplierPortal_Status,
            SupplierPortal_Subject,
            SupplierPortal_SupplierIdentifier,
            SupplierPortal_SupplierIdentifierFeature,
            SupplierPortal_SupplierIdentifierItemIdIsAlreadyInUse,
            SupplierPortal_SupplierItemsCannotBeInsertedDueToLicense,
            SupplierPortal_SupplierPortal,
            SupplierPortal_SupplierPortalResetPasswordEmail,
            SupplierPortal_SupplierPortalWelcomeEmail,
            SupplierPortal_SupplierSmtpServer,
            SupplierPortal_ThemeColor,
            SupplierPortal_TheOtherUsesIsNamed,
            SupplierPortal_UnknownMailTemplate,
            SupplierPortal_UserId,
            SupplierPortal_UserIdIsEmpty,
            SupplierPortal_UserIdIsNotUnique,
            SupplierPortal_UserIdIsNotValid,
            SupplierPortal_UserNameMustBeFilledOut,
            SupplierPortal_ViewsFeature,
            SupplierPortal_Warning,
            TableDesign_SaveChanges,
            TableDesign_TableChanged_SaveChanges,
            Task_Disabled,
            Task_NameMustBeSupplied,
            Task_NoActionDefined,
            Task_NoEnabledScheduledTriggers,
            Task_NoScheduledTriggersDefined,
            Task_Unknown,
            Task_XActionsDefined,
            Task_XScheduledTriggers,
            TaskAction_ActionMusthaveItsTypeSet,
            TaskAction_ExecuteActionWithIdX,
            TaskAction_FailsFirstX,
            TaskAction_IfEnablingLogCommandForEveryXSecondsItMustBeSetToAValueGreaterThan0,
            TaskAction_LogEverySecondUntilFailsAfterXX,
            TaskAction_LogEveryXAndStopAfterX,
            TaskAction_None,
            TaskAction_RunIndefinitely,
            TaskAction_Unknown,
            TaskAction_WhenUsingExecuteActionAnActionMustBeSelected,
            TaskAction_WhenUsingTheTestFailAfterXSecondsTheOnlyFailFirstYAttempsMustBeSetToSomethingLessThanOrEqualTo100,
            TaskAction_WhenUsingTheTestLogEveryXSecondsTheLogEveryXSecondsItMustBeSetToAtLeast1,
            TaskAction_WhenUsingTheTestLogEveryXSecondsTheStopAfterSecondsMustBeSetToAtLeast1,
            TaskAction_WhenUsingTheTetFailAfterXSecondsTheFailsAfterSecondsMustBeSetToAtLeast1,
            TaskEmailRecipientDialog_Add,
            TaskEmailRecipientDialog_AddEmailRecipient,
            TaskEmailRecipientDialog_EditEmailRecipient,
            TaskEmailRecipientDialog_EmailAlreadyExists,
            TaskEmailRecipientDialog_EmptyEmail,
            TaskEmailRecipientDialog_InvalidEmail,
            TaskEmailRecipientDialog_Save,
            TaskFolder_NoName,
            TaskLocalization_10minutes,
            TaskLocalization_15minutes,
            TaskLocalization_1hour,
            TaskLocalization_1minute,
            TaskLocalization_2hours,
            TaskLocalization_30minutes,
            TaskLocalization_5minutes,
            TaskLocalization_April,
            TaskLocalization_August,
            TaskLocalization_Create,
            TaskLocalization_Daily,
            /// <summary>
            /// A lower-case segment such as "days" must also be lower-case in the files. "Days"
            /// would flatten to a name no member has and be skipped.
            /// </summary>
            TaskLocalization_days,
            TaskLocalization_DaysColon,
            TaskLocalization_Debug,
            TaskLocalization_DebugMode,
            TaskLocalization_December,
            TaskLocalization_Delete,
            TaskLocalization_Edited,
            TaskLocalization_Enqueued,
            TaskLocalization_Error,
            TaskLocalization_Failed,
            TaskLocalization_February,
            TaskLocalization_First,
            TaskLocalization_Fourth,
            TaskLocalization_Fri,
            TaskLocalization_Friday,
            TaskLocalization_Hourly,
            TaskLocalization_hours,
            TaskLocalization_Immediately,
            TaskLocalization_Info,
            TaskLocalization_January,
            TaskLocalization_July,
            TaskLocalization_June,
            TaskLocalization_Last,
            TaskLocalization_LogFlushTask,
            TaskLocalization_March,
            TaskLocalization_May,
            TaskLocalization_Minutely,
            TaskLocalization_Minutes,
            TaskLocalization_Mon,
            TaskLocalization_Monday,
            TaskLocalization_Monthly,
            TaskLocalization_NeverRun,
            TaskLocalization_None,
            TaskLocalization_November,
            TaskLocalization_October,
            TaskLocalization_OnASchedule,
            TaskLocalization_Pending,
            TaskLocalization_Ping,
            TaskLocalization_Ready,
            TaskLocalization_RefreshTask,
            TaskLocalization_Running,
            TaskLocalization_RunOnce,
            TaskLocalization_Sat,
            TaskLocalization_Saturday,
            TaskLocalization_Scheduler,
            TaskLocalization_Second,
            TaskLocalization_Secondly,
            TaskLocalization_Seconds,
            TaskLocalization_September,
            TaskLocalization_SettingsChanged,
            TaskLocalization_Start,
            TaskLocalization_Started,
            TaskLocalization_Stop,
            TaskLocalization_Succeeded,
            TaskLocalization_Success,
            TaskLocalization_Sun,
            TaskLocalization_Sunday,
            TaskLocalization_Third,
            TaskLocalization_Thu,
            TaskLocalization_Thursday,
            TaskLocalization_Tue,
            TaskLocalization_Tuesday,
            TaskLocalization_Unknown,
            TaskLocalization_Warning,
            TaskLocalization_Wed,
            TaskLocalization_Wednesday,
            TaskLocalization_WeekDays,
            TaskLocalization_Weekly,
            TaskLocalization_WeeksOn,
            TaskLocalization_WorkerTask,
            Tasks_ShowInExternalEditor,
            TaskSettings_SettingsMustHaveRetryAttemptsSetToANumberBetween0And10,
            TaskSettings_WhenRetryingEnabledRetryAfterMustBeBetween0andX,
            TaskSettings_WhenSendingEmailOnJobFailureAtLeastOneRecipientMustBeAdded,
            TaskTrigger_TriggerMustHaveItsTypeSet,
            TaskTrigger_WhenTriggerTypeisOnAScheduleAScheduleMustBeAssigned,
            Translation_TranslatedTextIsLongerThanSupportedLength,
            TriggerTreeList_Delete,
            TriggerTreeList_Details,
            TriggerTreeList_Disabled,
            TriggerTreeList_Edit,
            TriggerTreeList_Enabled,
            TriggerTreeList_New,
            TriggerTreeList_Status,
            TriggerTreeList_Trigger,
            UniqueValue_AndMoreNoOfItems,
            UniqueValue_CheckingForDuplicateValues,
            UniqueValue_EnablingUniqueValues,
            UniqueValue_MoreThanOneBaseFeatureIsUpdatedWithTheSameUniqueValue,
            UniqueValue_MoreThanOneRowIsUpdatedWithTheSameUniqueValue,
            UniqueValue_TheFeatureHasUniquinesAndCanNotBeUpdatedViaMulti,
            UniqueValue_TheFeatureValueValueIsNotUniqueAndAllreadyUsedAtItemBaseValue,
            UniqueValue_TheFollowingConfigurationCanNotHaveCopyMarkedAtTheFeatureConfigurations,
            UniqueValue_TheFollowingConfigurationCanNotHaveDefaultValueAtTheFeatureConfigurations,
            UniqueValue_TheFollowingItemsMustHaveUniqueValuesItems,
            UniqueValue_TheValueValueIsNotUniqueAndAllreadyUsedAtItemBaseValueDoYouWantToRestoreTheOriginalValue,
            UniqueValue_ToEnableUniqueValues,
            UniqueValue_UniqueValues,
            UniqueValue_ValueMustBeUnique,
            User_AccessDeniedMissingRequiredRoleFor,
            User_TheUserPasswordCanMaxBeCharacters,
            UserEditor_AdminstratorNotAllowedServiceUser,
            UserEditor_ADUserCannotHavePasswordPolicySettings,
            UserEditor_ADUserCannotHaveServiceOnlyAccessType,
            UserEditor_InvalidUserGroupId,
            UserEditor_TheDataLanguageMustBeIncludedInTheListOfLanguages,
            UserEditor_TheInterfaceLanguageIsNotValid,
            UserEditor_TheUserGroupMustHaveAnId,
            UserEditor_TheUserIdsServiceAccountAndAdminCanNotBeDeleted,
            UserEditor_TheUserMustHaveAnId,
            UserEditor_TheUserMustHaveAtLeastOneLanguage,
            UserEditor_TheUserServiceAccountMustHaveAccessTypeServiceUser,
            UserEditor_UnableToActivateUserMaxNumberOfEditorsHasBeenReached,
            UserEditor_UnableToActivateUserMaxNumberOfReadersHasBeenReached,
            UserEditor_UnableToRemoveLanguageBecauseAtLeastOneUserHasOnlyThisLanguagesActive,
            UserEditor_UnableToRemoveLanguageBecauseAtLeastOneOrganisationHasOnlyThisLanguagesActive,
            UserEditor_UnableToRemoveLanguageFromUserBecauseTheUserOnlyHasOneLanguageAssigned,
            UserGroupValidation_TheGroupIdIsAlreadyInUse,
            UserInformationGroupPermit_Validation_CanAlwaysEditFeatureValuesNotValid,
            UserInformationGroupPermit_Validation_CanCreateNotValid,
            UserInformationGroupPermit_Validation_CanDeleteNotValid,
            UserInformationGroupPermit_Validation_CanEditFeatureValuesNotValid,
            UserInformationGroupPermit_Validation_CanMoveNotValid,
            UserInformationGroupPermit_Validation_CanReadNotValid,
            /// <summary>
            /// These are ordinary texts and add no language. Only SUPPORTED_LANGUAGES decides which
            /// files load. A "pt-BR" UI culture walks to "pt" and then to the invariant culture;
            /// neither is listed, so it is served English.
            /// </summary>
            UserInterfaceLanguage_ChineseSimplified,
            UserInterfaceLanguage_Danish,
            UserInterfaceLanguage_Dutch,
            UserInterfaceLanguage_English,
            UserInterfaceLanguage_French,
            UserInterfaceLanguage_German,
            UserInterfaceLanguage_Italian,
            UserInterfaceLanguage_PortugueseBrazilian,
            UserInterfaceLanguage_Spanish,
            Users_AccessType,
            Users_AccessTypeClient,
            Users_AccessTypeDialogAndSystem,
            Users_AccessTypeServiceUser,
            Users_DataLanguage,
            Users_FoundMoreThanOneUser,
            Users_Language_UnableToRemoveLanguageFromUsers,
            Users_LastLogon,
            Users_Locked,
            Users_NeverLoggedIn,
            Users_PasswordPolicy_ForcePasswordChange,
            Users_PasswordPolicy_LowercaseDescription,
            Users_PasswordPolicy_MinimumLengthDescription,
            Users_PasswordPolicy_NumbersDescription,
            Users_PasswordPolicy_PasswordNeverExpires,
            Users_PasswordPolicy_PasswordsMatchDescription,
            Users_PasswordPolicy_SpecialCharactersDescription,
            Users_PasswordPolicy_UppercaseDescription,
            Users_UiLanguage,
            Users_UserMustHaveALanguage,
            UserValidation_AuthenticationFailed,
            UserValidation_InvalidPasswordMsg,
            UserValidation_InvalidPasswordNotNull,
            UserValidation_InvalidUserId,
            UserValidation_LanguagesForTheLoggedInUserHasChangedRestartNow,
            UserValidation_OrganizationHasNoSupplierHasAccess,
            UserValidation_OrganizationIsInActive,
            UserValidation_OrganizationUserIsInActive,
            UserValidation_TheUserIdIsAlreadyInUse,
            UserValidation_UserNotMemberOfLanguageGroup,
            UserValidation_UserPasswordWasNotCorrect,
            UserValidation_WindowsDomainUserAccountDoesNotHavePasswordErrorMsg,
            UserValidation_WindowsDomainUserAccountMustHaveAPasswordMsg,
            ValueSRD_RelationSwapped,
            WhenUsingMinutelyTheRecurEveryXMinutesMustBeSetToANumberBetween1And59Minutes,
            WorkerTask_ExecuteAiTemplate_StringLengthGreaterThan,
            WorkMode_Details,
            WorkMode_Grid,
            WorkMode_Unknown,
            Xliff_FeatureIDWasUsedInXliffFileButDoesNotExistInRenraro,
            Xliff_PleaseProvideATargetlanguageWhenExportingAsXLIFF,
            Xliff_TheSpecifiedSourceLanguageXDoesNotExist,
            Xliff_TheSpecifiedTargetLanguageXDoesNotExist,
            Xliff_XliffLanguageIsNotSupportedInRenraro,
            Xliff_XliffSourceLanguageIsEmpty,
            Xliff_XliffTargetLanguageIsEmpty,
            /// <summary>
            /// The upper-case names from here must be written in the files in the same case. Those
            /// without "_" must be top-level string properties, because the flattened match is
            /// case-sensitive and nesting always adds an underscore.
            /// </summary>
            CANNOTLOGINDUETODISABLEDUSER,
            CANNOT_LOAD_OUTDATED_LICENSE,
            CLIENTUSERDENIEDSYSTEMLOGIN,
            CMYK_COLOR_PROFILE_NOT_SUPPORTED_ERROR,
            COLOR_PROFILE_NOT_SUPPORTED_ERROR,
            DP_ASSET_DOWNLOAD_INVALID_ASSET_IDS,
            DP_ASSET_DOWNLOAD_INVALID_PARAMETERS,
            EXPIRED_LICENSE,
            EXPRESSION_ROOT_FOLDER_CALLED,
            /// <summary>
            /// This name, followed by "_Help", gives the next member. Pure nesting cannot produce
            /// both, because a TooManyStandardItems property cannot hold a string and a Help child
            /// at once. A file therefore needs an underscore inside a property name for one of
            /// them, for example "TooManyStandardItems_Help" beside "TooManyStandardItems" under
            /// "Excep".
            /// </summary>
            Excep_TooManyStandardItems,
            Excep_TooManyStandardItems_Help,
            FILE_COULD_NOT_BE_PARSED_ERROR,
            FILE_IO_LOADING,
            FILE_IO_SAVING,
            INVALID_LICENSE,
            ImageHandler_LoadWatermark_Error,
            ImageHandler_NotSupported_FitMethodParameter,
            InvalidConnectionString,
            JOB_MUST_HAVE_A_VALUE_LARGER_THAN_OR_EQUAL_TO_ONE,
            JOB_NAME_NOT_SPECIFIED,
            JOB_NEED_ACTION_ACTION_ID,
            JobValidationException_catalogBaseTypeId_must_be_set,
            JobValidationException_catalogItemId_must_be_set,
            JobValidationException_dataBaseTypeId_must_be_set,
            JobValidationException_publication_neither_id_nor_xml,
            LICENSE,
            LICENSED_SUPPLIER_LIMIT_REACHED_CAPTION,
            LICENSED_SUPPLIER_LIMIT_REACHED_MESSAGE,
            LICENSED_USER_LIMIT_REACHED_CAPTION,
            LICENSED_USER_LIMIT_REACHED_MESSAGE,
            LICENSE_NOT_FOUND,
            LICENSE_NOT_VALID_FOR_SELECTED_VERSION,
            LICENSE_SYSTEM_INIT_FAILED,
            NOT_AUTHORIZED,
            NOVALIDTOKEN,
            NUMBER_OF_ALLOWED_SKUS_EXCEEDED_IN_LICENSE_CAPTION,
            NUMBER_OF_ALLOWED_SKUS_EXCEEDED_IN_LICENSE_MESSAGE,
            ONLY_ADMIN_CAN_LOGIN_DURING_LICENSE_GRACE_PERIOD,
            PASSWORDCHANGEREQUIRED,
            PASSWORD_HAS_EXPIRED_TEXT,
            PASSWORD_HAS_EXPIRED_TITLE,
            PIMAGEIMAGING_NOT_SUPPORTED_EXCEPTION,
            PIMAGEIO_FORMAT_NOT_SUPPORTED,
            PerformanceOptionsWidgetIdsCannotBeEmpty,
            RENRARO_LIB_CANNOT_FIND_EXCEL_TEMPLATE_SHEET_NAME,
            RENRARO_LIB_NOT_MORE_THAN_THIS_MANY_COLS,
            RENRARO_LIB_NOT_MORE_THAN_THIS_MANY_ROWS,
            RENRARO_LIB_NO_EXCEL_BOOKS_FOUND,
            RENRARO_TOKEN_HAS_EXPIRED,
            REPORT_CONTEXT_DEFINITION_MISSING,
            REPORT_CUSTOM_DPI_DEFINITION_MISSING,
            REPORT_LANGUAGES_DEFINITION_MISSING,
            REPORT_PDF_DEFINITION_MISSING,
            REPORT_REPORT_DOCUMENT_SELECTION_MISSING,
            REPORT_STREAM_FORMAT_DEFINITION_MISSING,
            SERVICEUSERDENIEDCLIENTLOGIN,
            TEXT_1134_LIBRARY_1_DOESNT_SUPPORT_TYPEOFACTION_OF_F_IMAGES,
            TEXT_1135_LOADING,
            TEXT_1138_SAVING,
            TEXT_1142_TIFF_COMPRESSION_OPTION_OF_IS_NOT_SUPPORTED_IN_LIBRARY_1,
            TOO_MANY_ACTIVE_EDITORS_CAPTION,
            TOO_MANY_ACTIVE_EDITORS_MESSAGE,
            TOO_MANY_ACTIVE_READERS_CAPTION,
            TOO_MANY_ACTIVE_READERS_MESSAGE,
            TOO_MANY_ACTIVE_USERLANGUAGES_CAPTION,
            TOO_MANY_ACTIVE_USERLANGUAGES_MESSAGE,
            TOO_MANY_ACTIVE_USERLANGUAGES_MESSAGEINDATABASE,
            TOO_MANY_ACTIVE_USERS_CAPTION,
            TOO_MANY_ACTIVE_USERS_MESSAGE,
            TOO_MANY_DASHBOARDWIDGETS_CAPTION,
            TOO_MANY_DASHBOARDWIDGETS_MESSAGE,
            TOO_MANY_FEATUREDEFINITIONS_CAPTION,
            TOO_MANY_FEATUREDEFINITIONS_MESSAGE,
            TaskActionExecuteActionMustContainActionID,
            TaskActionLogCommandForEveryXStepNotValid,
            TaskActionTypeExecuteAction,
            TaskActionTypeNone,
            TaskActionTypeSyncInactiveAdUsers,
            TaskActionTypeSynchronizeContentStores,
            TaskActionTypeSystem_DeleteBinaries,
            TaskActionTypeSystem_DeleteOldLogEntries,
            TaskActionTypeSystem_DeleteSystemLogEntries,
            TaskActionTypeSystem_RebuildDatabaseIndices,
            TaskActionTypeSystem_UpdateDatabaseStatistics,
            TaskActionTypeSystem_UpdateLicense,
            /// <summary>
            /// The next member is this name followed by "_OnlyFirstYAttempts". As with
            /// Excep_TooManyStandardItems, one of the two must come from a property name that
            /// itself contains that underscore.
            /// </summary>
            TaskActionTypeTestTask_FailsAfterXSec_OnlyFirstYAttempts,
            TaskActionTypeTestTask_FailsAfterXSec_OnlyFirstYAttempts_OnlyFirstYAttempts,
            TaskActionTypeTestTask_LogsEveryXSecondsInYSeconds,
            TaskActionTypeTestTask_RunsIndefinitely,
            TaskActionTypeUnknown,
            TaskActionTypeUpdateDashboardWidgetResultCache,
            TaskActionUndefinedError,
            TaskFailsAfterXSeconds_FailsAfterXSecondsCannotBeEmpty,
            TaskFailsAfterXSeconds_OnlyFailFirstYAttemptsCannotBeAbove100,
            TaskLogEveryXSecondsInYSeconds_LogEveryXSecondsCannotBeEmpty,
            TaskLogEveryXSecondsInYSeconds_StopAfterYSecondsCannotBeEmpty,
            TaskTriggerValidate_TriggerEnabledButNoScheduleSet,
            TaskTriggerValidate_TriggerEnabledButNotTriggerTypeSet,
            TasksCommandTimeoutCannotBeEmpty,
            TasksDaysOldCannotBeEmpty,
            TasksLeastPageCountCannotBeEmpty,
            TasksRebuildCommentCannotBeEmpty,
            TasksReorganizeCommentCannotBeEmpty,
            TasksReorganizeCommentMustBeLessThanRebuildValue,
            TasksSampleCommentCannotBeEmpty,
            Time_MilliSecond,
            Time_XMilliSeconds,
            UNREADABLE_FILE_FORMAT_ERROR,
            UNSUPPORTED_FILE_FORMAT_ERROR,
            UNSUPPORTED_OP_FOR_IMG_LIB_ERROR,
            UNWRITABLE_FILE_FORMAT_ERROR,
            UPDATE_LOGGING_DISABLED_CAPTION,
            UPDATE_LOGGING_DISABLED_MESSAGE,
            USERLANGUAGECANNOTBEEMPTY,
            USERMIGRATIONFAILEDFORUSER,
            USERNAMEORPASSWORDISINCORRECT,
            USERSLOGGINGINFORFIRSTTIMECANNOTBELOCALUSER,
            WATERMARK_IS_ENABLED_BUT_COULD_NOT_BE_READ_FROM_FILE,
            /// <summary>
            /// The leading underscore must be part of the flattened key. In a file these names come
            /// from top-level properties whose names begin with "_", such as
            /// "_1201_JobFactory_CountFromInputStream".
            /// </summary>
            _1201_JobFactory_CountFromInputStream,
            _1202_JobFactory_ByteArray,
            _1203_JobFactory_AllocatingBytes,
            _1205_JobFactory_RenraroActionInSeparateJob,
            _1206_JobFactory_Ping,
            _1207_JobFactory_RenraroAiTemplateInSeparateJob,
            _1210_JobFactory_RenraroQueryInSeparateJob,
            _1212_JobFactory_AsImportToolType,
            _1213_JobFactory_ReportInSeparateJob,
            _1214_JobFactory_PublicationInSeparateJob,
            _1215_JobFactory_Excel,
            _1217_JobFactory_Report,
            _1218_JobFactory_Publication,
            _1221_JobFactory_CountNoOfBytesIn,
            _1229_JobFactory_WithParameters,
            _1299_JobFactory_ReportNativeInSeparateJob,
            /// <summary>
            /// A double underscore comes either from a property name that contains it or from a
            /// level whose property name is empty. Joining "a", "" and "b" with "_" gives "a__b".
            /// </summary>
            _1345_setting__RetryAttemptsIfFailed__is_out_of_range,
            _1346_setting__RetryAttemptsIfFailed__is_out_of_range_from_0_to_X_meaning_max_a_day_between_retries,
            _1471_JobFactory_RegisterUserEMail,
            _1472_JobFactory_TestEMail,
            _1473_JobFactory_RegisterUserForUser_LongDescr,
            _1475_JobFactory_ResetPasswordEMail,
            _1477_JobFactory_ForUser_LongDescr,
            _1489_JobFactory_ReportNative,
            _1845_PASSWORD_LENGTH_MUST_BE_0_OR_LESS,
            _1846_PASSWORD_LENGTH_MUST_BE_0_OR_MORE,
            _1847_PLEASE_SPECIFY_PASSWORD,
            _1849_PASSWORD_MAY_NOT_CONTAIN_SPACES,
            _1850_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_DIGIT,
            _1851_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_LOWERCASE_LETTER,
            _1852_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_SPECIAL_CHARACTER,
            _1853_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_UPPERCASE_LETTER,
            _1854_PASSWORD_AND_RETYPED_PASSWORD_MUST_MATCH,
            _201,
            _202,
            _2850_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_DIGIT_OR_SPECIAL_CHARACTER,
            _760_JobFactory_AssetDownload,
            _781_JobFactory_SupplierItemsImport,
            _782_JobFactory_SupplierItemsExport,
            _786_JobFactory_ReportDataExport,
            _792_JobFactory_ReportDataExportInSeparateJob,
            _826_JobFactory_StandardItemsImport,
            _839_JobFactory_LogEverySecondInXSeconds,
            _840_JobFactory_RenraroAiTemplate,
            _841_JobFactory_ImporterForFile,
            _845_JobFactory_RenraroAction,
            _848_JobFactory_RenraroQuery,
            _849_JobFactory_MultipleActions,
            _852_JobFactory_AsContext,
            _853_JobFactory_LogEvery3SecondsInXSeconds,
            _854_JobFactory_FailsAfterXSeconds,
            _855_JobFactory_PingJobName,
            /// <summary>
            /// These members follow the underscore-prefixed block and so carry the highest implicit
            /// numbers. A member added anywhere above renumbers them.
            /// </summary>
            Schedule_WhenUsingHourlyTheRecurEveryXHoursMustbeSetToANumberGreaterThanOrEqualTo1,
            Schedule_WhenUsingMinutelyTheRecurEveryXMinutesMustBeSetToANumberGreaterThanOrEqualTo1,
            TaskLocalization_SecondTolast
        }

        /// <summary>
        /// The language is appended as given. Inside this class it is always a resolved file
        /// language such as "zh_Hans", never a culture name such as "zh-Hans". That gives
        /// "Renraro.Localization.Resources.zh_Hans.json".
        /// </summary>
        private const string TRANSLATION_DATA_FILE_LOCATION = "Renraro.Localization.Resources.";
        /// <summary>
        /// The output length in characters after which addParameters stops filling in placeholders.
        /// </summary>
        private const int MAX_TRANSLATION_LENGTH = 10000;

        /// <summary>
        /// Guards both initialization and lookup of the shared language cache and the recorded
        /// thread culture.
        /// </summary>
        private static readonly object lockObj_TransDataReadWrite = new object();

        /// <summary>
        /// English is the final fallback for file loading and culture resolution, and TEXTS is
        /// always read from the English file.
        /// </summary>
        public const string DEFAULT_LANGUAGE = SUPPORTED_LANGUAGE_EN;

        /// <summary>
        /// The two-letter codes equal the Name of .NET's neutral cultures. A specific culture such
        /// as "fr-CA" or "de-AT" therefore reaches its file in one parent step.
        /// </summary>
        public const string SUPPORTED_LANGUAGE_EN = "en";
        public const string SUPPORTED_LANGUAGE_DA = "da";
        public const string SUPPORTED_LANGUAGE_DE = "de";
        public const string SUPPORTED_LANGUAGE_FR = "fr";
        public const string SUPPORTED_LANGUAGE_NL = "nl";
        public const string SUPPORTED_LANGUAGE_ES = "es";
        public const string SUPPORTED_LANGUAGE_IT = "it";
        /// <summary>
        /// This string is also the resource file name. Culture names are compared against this list
        /// exactly, including case, with a hyphen in a culture name read as an underscore.
        /// </summary>
        public const string SUPPORTED_LANGUAGE_ZH_HANS = "zh_Hans";

        /// <summary>
        /// The list is public and mutable. getSupportedLanguage reads it on every resolution, so a
        /// language added here needs a matching embedded "&lt;name&gt;.json" file.
        /// </summary>
        public static List<string> SUPPORTED_LANGUAGES = new List<string>
        {
            SUPPORTED_LANGUAGE_EN,
            SUPPORTED_LANGUAGE_DA,
            SUPPORTED_LANGUAGE_DE,
            SUPPORTED_LANGUAGE_FR,
            SUPPORTED_LANGUAGE_NL,
            SUPPORTED_LANGUAGE_ES,
            SUPPORTED_LANGUAGE_IT,
            SUPPORTED_LANGUAGE_ZH_HANS
        };

        /// <summary>
        /// Written under the lock during initialization and read by lookups made without a
        /// language. It stays null until the first initialization.
        /// </summary>
        private static CultureInfo threadCulture = null;

        //key -> language, value -> localized translation data per translation id
        private static Dictionary<string, Dictionary<ID, translationData>> localizedLanguageDic = new Dictionary<string, Dictionary<ID, translationData>>();

        /// <summary>
        /// Returns the parsed translation file for a file language such as "da", or the English
        /// file when that one cannot be read.
        /// </summary>
        public static JObject LoadLanguageJson(string language)
        {
            // Any failure while reading the requested resource, including a missing resource,
            // falls back to the English file. A missing resource gives a null stream, and the
            // reader constructor then throws.
            string jsonContent = null;
            try
            {
                // When the requested language is "en" itself and the read fails, the catch retries
                // the same resource once. The second failure then propagates to the caller.
                jsonContent = loadLocalizationFile(language);
            }
            catch (Exception)
            {
                // Every exception type is caught, not only a missing resource. A read error on a
                // resource that does exist also ends in the English text being returned.
                jsonContent = loadLocalizationFile(DEFAULT_LANGUAGE);
            }
            // A malformed JSON file is not caught here, so the parse error reaches the caller.
            return JObject.Parse(jsonContent);
        }

        //Initialize translation dictionary according to the user language
        public static void InitializeTranslationsFromJson(string language)
        {
            //There shouldn't be more than one thread accessing it at the same time, even if not the same language.
            // We might end up getting misleading localizationFile translations
            // for eg.. after loading danish dictionary, we are overriding it with english
            lock (lockObj_TransDataReadWrite)
            {
                // The UI culture of the calling thread is recorded in a shared static field. It is
                // used only when this method is called directly with a null language; processText
                // always passes a resolved language.
                threadCulture = System.Threading.Thread.CurrentThread.CurrentUICulture; // should be UICulture and not Culture, throw language is used for translation, not the culture
                // A null language means "use the recorded UI culture". The cache key is then the
                // full culture name, for example "da-DK", not the resolved file language.
                var languageKey = language ?? threadCulture.Name;

                //don't initiate if translation data already exists for a language
                if (localizedLanguageDic.ContainsKey(languageKey))
                {
                    // The cache is never cleared or replaced, so each key is parsed once per
                    // process and the first result stays. threadCulture has already been
                    // overwritten above, even on this early return.
                    return;
                }

                // This maps a culture name onto a bundled file language. For example, "da-DK" is
                // not in SUPPORTED_LANGUAGES, so its parent "da" is used.
                var translationLanguage = getSupportedLanguage(languageKey, getCultureOrInvariant(languageKey));

                // A missing file for the resolved language falls back to the English file inside
                // LoadLanguageJson.
                JObject jsonObject = LoadLanguageJson(translationLanguage);

                if (jsonObject == null)
                {
                    return;
                }

                // The dictionary is filled completely before it is added to the cache. The shared
                // cache therefore only ever holds finished language data.
                Dictionary<ID, translationData> localizedTextsDic = new Dictionary<ID, translationData>();

                // Each top-level property is a prefix such as "General". Its nested values are
                // flattened under it by the recursive extractor.
                jsonObject.Properties().ToList().ForEach(translation =>
                {
                    // Top-level properties are visited in file order. That order decides which
                    // leaf wins in extractTranslationToLocalizedDictionary when two paths flatten
                    // to the same id.
                    extractTranslationsFromPropertyValues(translation.Values(), translation.Name, localizedTextsDic);
                });

                // The result is stored under the requested key, not the resolved one. So "da-DK"
                // and "da" each get their own copy of the Danish data.
                localizedLanguageDic.Add(languageKey, localizedTextsDic);
            }
        }

        /// <summary>
        /// Turns a culture name into a CultureInfo for the parent walk in getSupportedLanguage. A
        /// name .NET does not know, such as "xx-Nope", raises CultureNotFoundException, which
        /// derives from ArgumentException. That gives the invariant culture, so resolution ends in
        /// English.
        /// </summary>
        private static CultureInfo getCultureOrInvariant(string name)
        {
            try
            {
                // GetCultureInfo looks names up ignoring case, so "DA" gives the "da" culture,
                // whose Parent is the invariant culture.
                return CultureInfo.GetCultureInfo(name);
            }
            catch (ArgumentException)
            {
                // Returning the invariant culture instead of throwing means an unknown language
                // name never stops a lookup here. getSupportedLanguage then reaches
                // DEFAULT_LANGUAGE.
                return CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Walks up the culture parent chain until it reaches a supported language name. The
        /// invariant culture is its own parent, and that is where the walk ends with
        /// DEFAULT_LANGUAGE.
        /// </summary>
        private static string getSupportedLanguage(string language, CultureInfo culture)
        {
            //if the translation is not supported in user's language we get the parent language
            if (!SUPPORTED_LANGUAGES.Contains(language.Replace('-', '_')))
            {
                //get a parent culture for the user's culture.
                if (culture.Parent != null && culture.Parent != culture)
                {
                    // The recursion switches to the parent culture's name. The original
                    // language is only tested once, at the first level.
                    return getSupportedLanguage(culture.Parent.Name, culture.Parent);
                }
                else
                {
                    //defaulting to 'en' if there are any issue with culture.Parent
                    return DEFAULT_LANGUAGE;
                }
            }
            // A supported name is returned in its list form, for example "de".
            return language.Replace('-', '_');
        }

        //Translate using the current culture from the translation data
        //If translation with user culture doesn't exist, defaults to 'en'
        public static string TEXT(ID id, params object[] parameters)
        {
            // The English text decides which placeholders are required. An id with no English
            // entry gets null here and is rejected in processText.
            var defaultText = TEXTS.ContainsKey(id) ? TEXTS[id] : null;
            // A null language means the culture recorded from the current thread is used.
            return processText(null, id, defaultText, parameters);
        }

        //Translate using the given language from the translation data
        //If translation with the given language doesn't exist, defaults to 'en'
        public static string TEXT(string language, ID id, params object[] parameters)
        {
            // The language must be a cache key such as "de" or "fr-FR". It is resolved to a
            // bundled file the same way a culture name is.
            var defaultText = TEXTS.ContainsKey(id) ? TEXTS[id] : null;
            // An empty string is a valid language here. It is cached under "", maps to the
            // invariant culture and reads en.json. A differently cased code such as "DA" is not in
            // SUPPORTED_LANGUAGES, and the parent of its "da" culture is the invariant culture, so
            // it is also served English.
            return processText(language, id, defaultText, parameters);
        }

        //Method to get the placeholders from the template
        public static List<string> GetNumberOfParameters(ID id)
        {
            // Returns the distinct placeholder names in order of first appearance, not a number.
            // Callers use the list's Count for the number of parameters.
            var defaultText = TEXTS.ContainsKey(id) ? TEXTS[id] : null;
            // For an id missing from TEXTS the text is null and the returned list is empty. An
            // English text with a malformed placeholder throws here, just as it does in TEXT.
            return getPlaceholdersFromTheTemplate(defaultText);
        }

        //Extracts the translations and stores them in localizedTextsDic with the translation id as key
        // Below uses recursion to pull deep-nested translations in a key value pair
        private static void extractTranslationsFromPropertyValues(IJEnumerable<JToken> translation, string name, Dictionary<ID, translationData> localizedTextsDic)
        {
            // The translation argument holds the values of one property. Each value is either a
            // nested object (its child properties) or a leaf string.
            foreach (JToken item in translation)
            {
                // Starting from name on every pass keeps sibling keys apart. "Up" and "Down" under
                // "Buttons" each extend "GUI_Grid_Buttons", not one another.
                var translationName = name;

                // A token with children is treated as a nested property, and its name is appended
                // with "_". So "Grid" → "Buttons" → "Up" → "Caption" becomes
                // "GUI_Grid_Buttons_Up_Caption" when it starts under "GUI".
                if (item.HasValues)
                {
                    // Inside an object every child token is a JProperty, so the cast holds there.
                    // An array of objects would hand a JObject to this line, and the cast throws
                    // InvalidCastException. An array of strings never gets here: each element
                    // arrives as a leaf under the array's name, and the first one wins.
                    translationName = translationName + "_" + ((JProperty)item).Name;
                    // Values() on a property yields its value when that is a string, or that
                    // object's child properties when it is an object. That is exactly the mix of
                    // leaves and nested properties the loop above expects.
                    extractTranslationsFromPropertyValues(item.Values(), translationName, localizedTextsDic);
                }
                else
                {
                    // Leaves keep the name built so far. A leaf whose flattened name is not an ID
                    // member is dropped in the next method.
                    extractTranslationToLocalizedDictionary(translationName, item.Value<string>(), localizedTextsDic);
                }
            }
        }

        //Store the translations in localizedTextsDic
        private static void extractTranslationToLocalizedDictionary(string name, string value, Dictionary<ID, translationData> localizedTextsDic)
        {
            //Check the json file to verify the key to be a valid transl.. id
            if (Enum.TryParse(name, out ID id))
            {
                // The record is built before the duplicate check and discarded when the id is
                // already present.
                translationData transData = new translationData
                {
                    ID = id,
                    DefaultCodeTemplate = "",
                    DefaultTemplate = "",
                    LocalizedTemplate = ""
                };

                // When two entries flatten to the same id, the first one read wins and the later
                // one is ignored.
                if (!localizedTextsDic.ContainsKey(transData.ID))
                {
                    // The English text from TEXTS is copied in as the second fallback, after the
                    // localized text.
                    transData.DefaultTemplate = TEXTS.ContainsKey(transData.ID) ? TEXTS[transData.ID] ?? "" : "";
                    // An empty localized value is stored as "". processText treats "" as "not
                    // translated" and falls back to English.
                    transData.LocalizedTemplate = value ?? "";

                    // This runs while InitializeTranslationsFromJson holds the lock, on a
                    // dictionary that is not yet visible in the shared cache.
                    localizedTextsDic.Add(transData.ID, transData);
                }
            }
        }

        /// <summary>
        /// Validation runs before any language data is touched. A count mismatch or a bad English
        /// template throws even when the language's file would never be loaded.
        /// </summary>
        private static string processText(string language, ID id, string defaultText, params object[] parameters)
        {
            // Every id must have non-blank English text, even when a translation exists. The
            // English text is what defines the placeholder list.
            if (string.IsNullOrWhiteSpace(defaultText))
            {
                // The message includes the caller's language, which is still null for the TEXT
                // overload without one, because resolution happens further down. All exceptions
                // here are of the base Exception type.
                throw new Exception($"Translation ID: {id}, language: {language} - Default text must be defined.");
            }

            // The placeholders come from the English text only. Translations may reorder the
            // placeholders, but they must use the same names.
            var placeholdersFromTemplate = getPlaceholdersFromTheTemplate(defaultText);
            // The count rule: distinct placeholder names, ignoring case, must equal the number of
            // arguments. "{Count} of {Total} ({count})" has two distinct names, so it needs
            // exactly 2 arguments. The exception names the id and the language.
            var numberOfParametersPassed = parameters == null || parameters.Length == 0 ? 0 : parameters.Length;
            var numberOfPlaceholdersMentionedInTemplate = placeholdersFromTemplate == null || placeholdersFromTemplate.Count == 0 ? 0 : placeholdersFromTemplate.Count;

            // TEXT(id, null) passes a null array and counts as zero arguments. TEXT(id,
            // (object)null) passes one null argument and counts as one.
            if (numberOfParametersPassed != numberOfPlaceholdersMentionedInTemplate)
            {
                // The same check applies to ids whose English text has no placeholders. Passing
                // any argument for such an id throws here.
                throw new Exception(
                    $"Translation ID: {id}, language: {language} - Placeholder in default text count and parameter count do not match. " +
                    $"Only unique placeholders must be defined as parameters and all unique placeholders must have a parameter.");
            }

            // The placeholder names were already de-duplicated ignoring case, so Add below never
            // meets an existing key.
            Dictionary<string, object> placeholderData = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // Here the placeholder count equals parameters.Length because of the check above, so
            // parameters[i] stays in range.
            if (numberOfParametersPassed > 0)
            {
                //Create a dictionary placeholderData like Example: Cost_EUR = 45 from the template 'Cost_EUR' and parameters '45'
                for (int i = 0; i < placeholdersFromTemplate.Count; i++)
                {
                    // Arguments are matched by position to the names in order of first appearance.
                    // For "{Cost_EUR}"-style use, "{Price} {Currency}" with ("45", "EUR") gives
                    // Price=45 and Currency=EUR. The dictionary ignores case, so "{price}" in a
                    // translation still finds its value.
                    placeholderData.Add(placeholdersFromTemplate[i], parameters[i]);
                }
            }

            // The UI culture's Name is used, for example "de-DE". A thread on the invariant
            // culture gives "", which resolves to English.
            language = language ?? Thread.CurrentThread.CurrentUICulture.Name;

            // Makes sure the language data is cached before the lookup below reads it. It also
            // records the thread culture.
            InitializeTranslationsFromJson(language);

            // language is never null here; it was resolved from the calling thread above.
            translationData transData = getTranslationDataForTransId(language, id);

            //It is possible that this template changes from pSuite version to version, so always store it
            transData.DefaultCodeTemplate = defaultText ?? "";

            //This handles both null and string.empty
            if (numberOfParametersPassed == 0)
            {
                // With no arguments the template is returned untouched, so a "{{" in it reaches
                // the caller doubled. Only addParameters collapses it.
                if (!string.IsNullOrEmpty(transData.LocalizedTemplate))
                {
                    return transData.LocalizedTemplate;
                }

                // DefaultTemplate is the English text copied when the language file was read. This
                // branch is reached when the file had the id with an empty value.
                if (!string.IsNullOrEmpty(transData.DefaultTemplate))
                {
                    return transData.DefaultTemplate;
                }

                // This branch is reached when the language file lacked the id. The fresh record
                // from getTranslationDataForTransId has only the English text that was set just
                // above.
                if (!string.IsNullOrEmpty(transData.DefaultCodeTemplate))
                {
                    return transData.DefaultCodeTemplate;
                }

                // The id name is the last resort, for example "General_Cancel".
                return transData.ID.ToString() ?? "";
            }
            else
            {
                // The same fallback order applies with arguments, and each template is filled in
                // by addParameters.
                if (!string.IsNullOrEmpty(transData.LocalizedTemplate))
                {
                    // The translation is scanned on its own, so a malformed placeholder in it
                    // throws here even though the English text passed its checks.
                    return addParameters(transData.LocalizedTemplate, placeholderData);
                }

                // Used when the id's localized value was empty. The English text is filled from
                // the same named arguments.
                if (!string.IsNullOrEmpty(transData.DefaultTemplate))
                {
                    return addParameters(transData.DefaultTemplate, placeholderData);
                }

                // By this point DefaultCodeTemplate holds non-blank English text, because
                // processText rejected blank text at its start.
                if (!string.IsNullOrEmpty(transData.DefaultCodeTemplate))
                {
                    return addParameters(transData.DefaultCodeTemplate, placeholderData);
                }

                return transData.ID.ToString() ?? "";
            }
        }

        //Retrieve the translationData using langauge and translationId(Key)
        private static translationData getTranslationDataForTransId(string language, ID id)
        {
            //Reduces the possibility of data being corrupted
            lock (lockObj_TransDataReadWrite)
            {
                // A null language reads the culture recorded by the last initialization, which
                // matches the key that call cached.
                string languageKey = language ?? threadCulture.Name;

                // On the processText path the language key was stored just before this call. A
                // miss therefore comes from an id absent from that language's file.
                localizedLanguageDic.TryGetValue(languageKey, out Dictionary<ID, translationData> localizedTextsDic);

                if (localizedTextsDic != null && localizedTextsDic.ContainsKey(id))
                {
                    // The cached object itself is returned, not a copy. The caller's later write
                    // to DefaultCodeTemplate changes the shared record, after this lock has been
                    // released.
                    return localizedTextsDic[id];
                }
            }

            // When the language or id is missing, an empty, uncached record is returned.
            // processText then falls back to the English code text set on it.
            return new translationData { ID = id, DefaultCodeTemplate = "", DefaultTemplate = "", LocalizedTemplate = "" };
        }

        //returns the list of placeholders in that text.
        private static List<string> getPlaceholdersFromTheTemplate(string templateText)
        {
            // Duplicates are detected ignoring case, so "{Name}" and "{name}" count as one
            // placeholder.
            var distinctLookupset = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Names are kept in order of first appearance. A name's index is the argument position
            // processText pairs it with.
            var ret = new List<string>();
            // Null or empty text has no placeholders, which means zero arguments are required.
            if (string.IsNullOrEmpty(templateText))
            {
                return ret;
            }

            int startIndex;
            int lastIndex = 0;
            // Each pass moves lastIndex past the brace just found, so the scan always ends. For
            // "{Count} of {Total} ({count})" it finds "Count" at 0, "Total" at 11 and "count" at
            // 20. The last equals "Count" ignoring case, so the result is [Count, Total].
            while ((startIndex = templateText.IndexOf('{', lastIndex)) != -1)
            {
                // check if placeholder is escaped {{
                if (templateText.Length > (startIndex + 1) && templateText[startIndex + 1] == '{')
                {
                    // don't process the escaped placedholder again
                    lastIndex = startIndex + 2;
                }
                else
                {
                    // Scanning resumes just after the "{". The name runs to the next "}".
                    lastIndex = startIndex + 1;
                    // try to find the end of the placeholder
                    int endIndex = templateText.IndexOf('}', lastIndex);

                    // An unclosed "{" ends the scan, and the placeholders found before it are
                    // still returned.
                    if (endIndex == -1)
                    {
                        // placeholder end wasn't found, which is a problem
                        break;
                    }

                    // check if placeholder is escaped 
                    if (templateText.Length > (endIndex + 1) && templateText[endIndex + 1] == '}')
                    {
                        // The escaped placeholders should not be found
                        throw new Exception($"Invalid use of placeholders in text '{templateText}'. Closing '}}' not found.");
                    }

                    // Always store the original index value without escape code applied

                    var placeholderName = templateText.Substring(lastIndex, endIndex - lastIndex);

                    //For example {} will result in empty placeholder name
                    if (String.IsNullOrWhiteSpace(placeholderName))
                    {
                        // A whitespace-only name such as "{ }" also throws here, before the letter
                        // check.
                        throw new Exception($"Invalid empty placeholder name found in text '{templateText}'.");
                    }

                    //Only alphabetical and numerical are allowed in a placeholderName
                    if (!placeholderName.All(char.IsLetterOrDigit))
                    {
                        // char.IsLetterOrDigit accepts any Unicode letter or digit, so "{Größe}"
                        // passes. An underscore or a space fails, so "{Cost_EUR}" throws.
                        throw new Exception($"Invalid placeholder name found in text '{templateText}'. Only letters and numbers are allowed in placeholder name.");
                    }

                    // Only the first occurrence of each name is added, which keeps the list order
                    // used for matching arguments.
                    if (!distinctLookupset.Contains(placeholderName))
                    {
                        distinctLookupset.Add(placeholderName);
                        // The spelling of the first occurrence is kept, so "{Name} … {name}"
                        // yields "Name". Lookups later ignore case, so either spelling finds the
                        // value.
                        ret.Add(placeholderName);
                    }
                    // The next search starts after the closing brace.
                    lastIndex = endIndex + 1;
                }
            }
            // An English text without braces gives an empty list, which means the id takes no
            // arguments.
            return ret;
        }

        //Replace placeholder with the passed values in the translation template
        private static string addParameters(string translationTemplate, Dictionary<string, object> placeholderData)
        {
            //There would not be any placeholders in the localization done and hence no need to do any kind of processing.
            if ((placeholderData == null || placeholderData.Count == 0) || string.IsNullOrEmpty(translationTemplate))
            {
                // processText only calls this with at least one argument, and only after an
                // IsNullOrEmpty check on the template. Neither branch of this check is reached on
                // that path.
                throw new Exception("Invalid template or placeholder data");
            }

            //Preallocate memory to StringBuilder
            StringBuilder sb = new StringBuilder(translationTemplate.Length + 1000);
            int startIndex;
            int lastIndex = 0;
            // For "{Price} {Currency}" with Price=45 and Currency=EUR, the first pass copies
            // nothing and writes "45". The second copies " " and writes "EUR". The final append
            // adds "", giving "45 EUR". For "a{{b{N}" with N=1 the result is "a{b1".
            while ((startIndex = translationTemplate.IndexOf('{', lastIndex)) != -1)
            {
                // Break if the translation text length crosses the limit, else may throw Invalid Argument Exception
                if (sb.Length > MAX_TRANSLATION_LENGTH)
                    break;

                // check if placeholder is escaped {{
                if (translationTemplate.Length > (startIndex + 1) && translationTemplate[startIndex + 1] == '{')
                {
                    // write escaped output without the escape code
                    sb.Append(translationTemplate.Substring(lastIndex, startIndex - lastIndex + 1));

                    // don't process the escaped placedholder again
                    lastIndex = startIndex + 2;
                }
                else
                {
                    // write any of the non-placeholder text
                    sb.Append(translationTemplate.Substring(lastIndex, startIndex - lastIndex));

                    // try to find the end of the placeholder
                    lastIndex = startIndex + 1;
                    // Apart from emptiness, nothing between the braces is checked. Any non-blank
                    // text is looked up as a name, so "a{b" or "Cost_EUR" simply fails the lookup
                    // below and throws.
                    int endIndex = translationTemplate.IndexOf('}', lastIndex);

                    // For an unclosed "{", lastIndex is moved back onto the brace, so the final
                    // append outputs "{" and everything after it unchanged.
                    if (endIndex == -1)
                    {
                        // placeholder end wasn't found, write the remainder and then exit
                        lastIndex--;
                        break;
                    }

                    // check if placeholder is escaped 
                    if (translationTemplate.Length > (endIndex + 1) && translationTemplate[endIndex + 1] == '}')
                    {
                        // The escaped placeholders should not be found
                        throw new Exception($"Invalid use of placeholders in text '{translationTemplate}'. Closing '}}' not found.");
                    }

                    // Always store the original index value without escape code applied
                    var placeholder = translationTemplate.Substring(lastIndex, endIndex - lastIndex);

                    //For example {} will result in string.empty
                    if (String.IsNullOrWhiteSpace(placeholder))
                    {
                        // Reached only through a translation, since "{}" in the English text
                        // already threw in getPlaceholdersFromTheTemplate.
                        throw new Exception($"Invalid empty placeholder name found in text '{translationTemplate}'.");
                    }

                    object parameter;
                    // Name lookup ignores case. A translation that uses a name missing from the
                    // English text throws instead of leaving the placeholder in place.
                    bool valueExists = placeholderData.TryGetValue(placeholder, out parameter);

                    if (!valueExists)
                    {
                        throw new Exception($"Invalid placeholder name found '{placeholder}'.");
                    }

                    // A null argument appends nothing. Other values are written with their
                    // ToString result.
                    sb.Append(parameter);

                    // Scanning resumes after the closing brace. Text between here and the next "{"
                    // is copied by the next pass or by the final append.
                    lastIndex = endIndex + 1;

                }
            }

            // Whatever follows the last processed position is appended, which covers plain
            // trailing text, an unclosed "{", and text beyond the length limit.
            sb.Append(translationTemplate.Substring(lastIndex));

            string localizedText = sb.ToString();

            // An empty result, for example a template of only "{{", is treated as an error.
            if (string.IsNullOrEmpty(localizedText))
            {
                // With at least one placeholder, the result is empty only when every argument
                // renders as nothing. For example, a template of just "{A}" with A set to "" or
                // null throws here.
                throw new Exception($"Empty text");
            }

            return localizedText;
        }

        /// <summary>
        /// Reads one embedded resource as UTF-8 text. It also runs while the type initializes, to
        /// fill TEXTS. If en.json cannot be read then, the failure surfaces as a
        /// TypeInitializationException when LOC's static fields are first used.
        /// </summary>
        private static string loadLocalizationFile(string language)
        {
            // The resource is always read from the assembly that defines LOC, whichever assembly
            // makes the call.
            var assembly = typeof(LOC).Assembly;
            // The resource name is the namespace prefix plus the file language, for example
            // "Renraro.Localization.Resources.da.json".
            var resourceName = TRANSLATION_DATA_FILE_LOCATION + language + ".json";
            // GetManifestResourceStream returns null for a missing resource. The StreamReader
            // constructor then throws, and LoadLanguageJson relies on that to fall back to
            // English.
            using (var stream = assembly.GetManifestResourceStream(resourceName))

            using (var reader = new System.IO.StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        //The value is the default (English) text for each translation id
        public static readonly Dictionary<ID, string> TEXTS = LoadDefaultTexts(loadLocalizationFile(DEFAULT_LANGUAGE));

        /// <summary>
        /// Builds the id to English text map from a JSON document. Values whose flattened path is
        /// not an ID member are ignored.
        /// </summary>
        public static Dictionary<ID, string> LoadDefaultTexts(string json)
        {
            // A property name repeated inside the same JSON object makes Parse throw. The explicit
            // duplicate check below catches the remaining case, where two different nestings
            // flatten to the same key.
            var loadSettings = new JsonLoadSettings() { DuplicatePropertyNameHandling = DuplicatePropertyNameHandling.Error };
            // Only ids become keys. JSON leaves whose flattened path matches no member are left
            // out.
            var items = new Dictionary<ID, string>();

            // Descendants also returns values inside arrays, and their nearest property ancestor
            // is the array's property. Two elements of an array under an ID's name flatten to the
            // same key and trip the duplicate check below.
            foreach (var property in JObject.Parse(json, loadSettings).Descendants().OfType<JValue>())
            {
                // The key is the chain of enclosing property names joined with "_", outermost
                // first. For {"General":{"Cancel":"Cancel"}} the leaf value gets the key
                // "General_Cancel", which matches ID.General_Cancel.
                var key = string.Join("_", property.Ancestors().OfType<JProperty>().Reverse().Select(p => p.Name));
                // The round-trip check keeps only keys that are exact enum member names.
                // Enum.TryParse also accepts numeric strings and comma-separated lists, and those
                // would fail the ToString comparison. The parse is case-sensitive, so
                // "general_cancel" is skipped rather than mapped.
                if (Enum.TryParse(key, out ID id) && id.ToString() == key)
                {
                    // Two different paths can flatten to the same key, for example a property
                    // "A_B" and a nested "A" → "B". Such a collision fails the whole load rather
                    // than silently picking one.
                    if (items.ContainsKey(id))
                    {
                        // When this runs to fill TEXTS, the throw aborts LOC's type
                        // initialization.
                        throw new Exception("The key '" + key + "' is defined twice in 'en.json'.");
                    }
                    // The leaf is read as a string, so numbers or booleans in the file arrive as
                    // their text form.
                    items.Add(id, property.Value<string>());
                }
            }
            // Ids left out here have no English text, and TEXT throws for them. A JSON null leaf
            // is kept as a null value, which processText also treats as missing.
            return items;
        }

        /// <summary>
        /// One cached entry per id and language. The three templates are tried in the order
        /// LocalizedTemplate, DefaultTemplate, DefaultCodeTemplate, and "" means "absent".
        /// </summary>
        private class translationData
        {
            /// <summary>
            /// The id the record belongs to. The last-resort return in processText uses its name.
            /// </summary>
            public ID ID { get; set; }

            /// <summary>
            /// Overwritten with the caller-supplied English text on every lookup.
            /// </summary>
            public string DefaultCodeTemplate { get; set; }

            /// <summary>
            /// English text copied from TEXTS when the language file was read. It is "" on records
            /// built for ids the file lacks.
            /// </summary>
            public string DefaultTemplate { get; set; }

            /// <summary>
            /// The language file's value, or "" when it was null. This is the only field whose
            /// content comes from the language file; the other two hold English text.
            /// </summary>
            public string LocalizedTemplate { get; set; }
        }
    }
}
