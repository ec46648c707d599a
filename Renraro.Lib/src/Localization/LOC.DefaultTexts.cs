/*
 * Holds LOC's English default texts as one IdTextList. On type initialization it fills
 * SUPPORTED_LANGUAGES and copies those texts into TEXTS, keyed by LOC.ID. C# runs static field
 * initializers, including initTexts, before the body of the static constructor, so the list is
 * fully built when the copy loop reads it. Duplicates are detected by identifier only: many
 * different identifiers carry the same English text, such as "Edit" or "Refresh", and are all
 * accepted. The culture field, the per-language cache and the lock object are only declared and
 * initialized here.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Localization
{
public partial class LOC
{
    /// <summary>
    /// Default English text for every LOC.ID, in one collection initializer. Each {id, text} pair
    /// becomes an Add call on IdTextList, and the static constructor below rejects any identifier
    /// listed twice, so a new entry must use an identifier not yet present anywhere in this list,
    /// including in other regions. Placeholders in braces, such as {featureId} or {errorMessage},
    /// are kept as literal text here; they are not C# interpolation because the strings carry no $
    /// prefix, so whatever fills them must match the names exactly as written. Escapes like \r\n
    /// inside a text are real line breaks in the shown message.
    /// </summary>
    static readonly IdTextList initTexts = new IdTextList
	{
		#region Actions
		{LOC.ID.Actions_Actions, "Actions"},
		{LOC.ID.Actions_Excel_ToManyColumns, "To many columns exported to Excel. Excel only support 16384 columns"},
		{LOC.ID.Actions_Excel_ToManyRows, "To many rows exported to Excel. Excel only support 1048576 rows"},
		{LOC.ID.Actions_Excel_UnableToReadImportFile, "Unable to read import file. Please check that it is in the correct format."},
		{LOC.ID.Actions_Excel_WrongIndexSheetSelection, "The Sheet selection in a configuration context has wrong index."},
		{LOC.ID.Actions_NotUpdated, "Actions is not updated to latest version. Contact your administrator to update actions"},
		{LOC.ID.Actions_NotLicensedOrInstalled, "Actions are not licensed or installed!"},
		{LOC.ID.Actions_TheMapTypeCanOnlyBeDefinedOnce, "The '{mapType}' can only be defined once and not both as a parameter and a mapping"},
        #endregion Actions

        #region AD
        {LOC.ID.ActiveDirectory_UserIsNotMemberOfAnyLanguageGroups, "User is not member of any language group"},
        {LOC.ID.ActiveDirectory_UserIsNotKnownInActiveDirectory, "Not possible to migrate user - because user is not known in Active Directory"},
		#endregion AD

		#region ActionExecuteInContext
		{LOC.ID.ActionExecuteInContext_Action, "Action"},
		{LOC.ID.ActionExecuteInContext_AllNoOfRowsInGrid, "All {NoOf} Items in Grid (including paged Items)"},
		{LOC.ID.ActionExecuteInContext_ExecuteAction, "Execute Action"},
		{LOC.ID.ActionExecuteInContext_NoItemSelected, "No Item selected"},
		{LOC.ID.ActionExecuteInContext_NoItemSelectedChooseAllItemsInGridOrGoBackAndSelectSomeItems, "No Item selected. Choose \"All {TotalCountInGrid} Items in Grid\" or go back and select some Items"},
		{LOC.ID.ActionExecuteInContext_SelectedItem, "Selected Item"},
		{LOC.ID.ActionExecuteInContext_SelectedNoOfItems, "Selected {NoOf} rows"},
		#endregion

		#region ActiveDirecorySetup
		{LOC.ID.GUI_Settings_ActiveDirectory_MigratedRenraroUsersHeader, "Migrated Renraro users to AD users"},
        {LOC.ID.GUI_Settings_ActiveDirectory_MigratedUsersDescription, "Following users is migrated"},
        {LOC.ID.GUI_Settings_ActiveDirectory_CanNotConvertWithoutEmail, "Not possible to convert Renraro user to Active Directory user without email"},
        {LOC.ID.GUI_Settings_ActiveDirectory_CanNotConvertWithoutName, "Not possible to convert Renraro user to Active Directory user without name"},
        {LOC.ID.GUI_Settings_ActiveDirectory_MigratedUserDescription, "User is migrated"},
        {LOC.ID.GUI_Settings_ActiveDirectory_MigratedRenraroUserHeader, "Migrated Renraro user to AD user"},
        {LOC.ID.GUI_Settings_ActiveDirectory_MigrateUsers, "Convert Renraro Users to AD Users"},
        {LOC.ID.GUI_Users_MigrateUser, "Migrate user"},
        #endregion

        #region API
        {LOC.ID.API_CouldNotBeSaved, "The {feature} could not be saved."},
		{LOC.ID.API_Data_BodyCouldNotBeParsedAsJson, "Body could not be parsed as JSON!"},
		{LOC.ID.API_Data_IncorrectQuery, "Renraro query is incorrect! Message: {errorMessage}"},
		{LOC.ID.API_FeatureConfig_ConfigurationCouldNotBeCreated, "Configuration could not be created."},
		{LOC.ID.API_FeatureConfig_FeatureCouldNotBeAddedToConfiguration, "Feature could not be added to the configuration!"},
		{LOC.ID.API_FeatureConfig_Order_InvalidParameters, "Order could not be changed. Invalid parameters!"},
		{LOC.ID.API_FeatureConfig_Update_InvalidIdParameter, "Configuration could not be updated. Invalid 'id' parameter!"},
		{LOC.ID.API_Items_ItemNotFound, "An item with ID: {itemId} was not found!"},
		{LOC.ID.API_Items_InvalidDataType, "Invalid {baseFeatureDataType} data type! Saving query is only supported in {searchDataType} data type."},
		{LOC.ID.API_Items_QueryCouldNotBeRetrieved, "Query could not be retrieved!"},
		{LOC.ID.API_Jobs_ApplicationServerIsNotRunning, "Job cannot be started! The required Application Server is not running! Please contact your administrator for further information!"},
		{LOC.ID.API_Jobs_CannotDownload_IsNotAFile, "Job: {jobName} is not a file, and cannot be downloaded!"},
		{LOC.ID.API_Jobs_CannotDownload_NoDataToDownload, "No data to download!"},
		{LOC.ID.API_Jobs_NotCurrentlyRunningJobsAndCannotBeStopped, "Job: {jobName} is not currently running and can hereby not be stopped."},
		{LOC.ID.API_Jobs_NotFound, "A job with ID: {jobId} was not found!"},
		{LOC.ID.API_Logging_BinaryCannotBeRestored, "Binary cannot be restored since its corresponding data could not be found !"},
		{LOC.ID.API_Logging_NoPreviousValuesForFeatureId, "Could not find any previous values for featureId: {featureId}"},
		{LOC.ID.API_Output_HeaderNotAllowed, "Header not allowed! Header: {header}"},
		{LOC.ID.API_Output_QueryIsMissingLanguages, "Query is missing languages"},
		{LOC.ID.API_InvalidParameterValue, "Invalid {language} parameter value!"},
		{LOC.ID.API_Remote_CouldNotBeDeleted, "The remote with ID: {remoteId} could not be deleted!"},
		{LOC.ID.API_Remote_RemoteWasNotFound, "A remote with ID: {remoteId} was not found!"},
		{LOC.ID.API_TheSpecifiedFeatureIdInFromDoesNotExist, "The specified feature '{featureId}', in From, does not exist!"},
		{LOC.ID.API_TheSpecifiedFeatureIdInFromIsADataTypeProperty, "The specified feature '{featureId}', in From, is a DataType/Property."},
		{LOC.ID.API_TheSpecifiedFeatureIdInFromIsNotSelectable, "The specified feature '{featureId}', in From, is not Selectable."},
		{LOC.ID.API_View_CannotBeSaved, "The view {namedQueryDisplayName} cannot be saved!"},
		{LOC.ID.API_View_CannotGetValueFromRow, "Cannot get value from row {namedQueryPersistanceItemId}!"},
		{LOC.ID.API_Filter_CannotBeSaved, "The filter {namedQueryDisplayName} cannot be saved!"},
		{LOC.ID.API_Filter_CannotGetValueFromRow, "Cannot get value from row {namedQueryPersistanceItemId}!"},
		{LOC.ID.API_Widget_UnableToFindWidget, "Unable to find a widget with ID: {widgetId}"},
		{LOC.ID.API_Items_Move_ParentMissing, "Unable to find the target item with ID: {itemId}! Make sure that target and move rows have same parent!"},
		#endregion

		#region Dashboard
		{LOC.ID.Dashboard_Access, "Access"},
		{LOC.ID.Dashboard_AccessNotAssigned, "Access not assigned"},
		{LOC.ID.Dashboard_AddLanguage, "Add language"},
		{LOC.ID.Dashboard_AddSection, "Add Section"},
		{LOC.ID.Dashboard_AreYouSureYouWantToDeleteSelectedDashboard, "Are you sure you want to delete the selected dashboard"},
		{LOC.ID.Dashboard_CoffeeMachines, "Coffee Machines"},
		{LOC.ID.Dashboard_CoffeeMakers, "Coffee Makers"},
		{LOC.ID.Dashboard_ConfirmDeletion, "Confirm deletion"},
		{LOC.ID.Dashboard_Copy, "Copy"},
		{LOC.ID.Dashboard_CreateDashboard, "Create dashboard"},
		{LOC.ID.Dashboard_CreateWidget, "Create widget"},
		{LOC.ID.Dashboard_Dashboard, "Dashboard"},
		{LOC.ID.Dashboard_DashboardName, "Dashboard name"},
		{LOC.ID.Dashboard_Dashboards, "Dashboards"},
		{LOC.ID.Dashboard_Delete, "Delete"},
		{LOC.ID.Dashboard_DeleteSection, "Delete Section"},
		{LOC.ID.Dashboard_Edit, "Edit"},
		{LOC.ID.Dashboard_EditDashboard, "Edit dashboard"},
		{LOC.ID.Dashboard_EditWidget, "Edit widget"},
		{LOC.ID.Dashboard_False, "False"},
		{LOC.ID.Dashboard_Folders, "Folders"},
		{LOC.ID.Dashboard_LineBreak, "Line Break"},
		{LOC.ID.Dashboard_ModifiedBy, "Modified by"},
		{LOC.ID.Dashboard_ModifiedDate, "Modified date"},
		{LOC.ID.Dashboard_MoveDown, "Move down"},
		{LOC.ID.Dashboard_MoveUp, "Move up"},
		{LOC.ID.Dashboard_Name, "Name"},
		{LOC.ID.Dashboard_New, "New"},
		{LOC.ID.Dashboard_NewSection, "New Section"},
		{LOC.ID.Dashboard_NoContentFoundForThisDashboard, "No content found for this dashboard"},
		{LOC.ID.Dashboard_NotSet, "Not set"},
		{LOC.ID.Dashboard_NoValue, "(No Value)"},
		{LOC.ID.Dashboard_Ok, "Ok"},
		{LOC.ID.Dashboard_OnEveryLoad, "On every load"},
		{LOC.ID.Dashboard_PleaseEnterATitle, "Please enter a Title"},
		{LOC.ID.Dashboard_PleaseSelectABaseFeature, "Please select a Base Feature"},
		{LOC.ID.Dashboard_PleaseSelectAFeature, "Please select a Feature"},
		{LOC.ID.Dashboard_PleaseSelectAWidgetAction, "Please select a Widget Action"},
		{LOC.ID.Dashboard_PleaseSelectAWidgetType, "Please select a Widget Type"},
		{LOC.ID.Dashboard_Refresh, "Refresh"},
		{LOC.ID.Dashboard_RefreshMode, "Refresh mode"},
		{LOC.ID.Dashboard_RemoveLineBreak, "Remove Line Break"},
		{LOC.ID.Dashboard_RemoveWidget, "Remove Widget"},
		{LOC.ID.Dashboard_ScheduledManuel, "Scheduled/Manuel"},
		{LOC.ID.Dashboard_SectonName, "Secton name"},
		{LOC.ID.Dashboard_StructuralElements, "Structural Elements"},
		{LOC.ID.Dashboard_Structure, "Structure"},
		{LOC.ID.Dashboard_SubTitle, "Sub title"},
		{LOC.ID.Dashboard_TheDashboardIsNoLongerFoundInTheDatabase, "The dashboard is no longer found in the database"},
		{LOC.ID.Dashboard_TheRefreshModeIsOnEveryLoadButTheWidgetHasTheFollowingScheduledTasks, "The Refresh mode is 'On every load', but the widget has the following scheduled tasks"},
		{LOC.ID.Dashboard_Title, "Title"},
		{LOC.ID.Dashboard_TotalCount, "Total count"},
		{LOC.ID.Dashboard_Translation, "Translation"},
		{LOC.ID.Dashboard_True, "True"},
		{LOC.ID.Dashboard_Unnamed, "Unnamed"},
		{LOC.ID.Dashboard_Untagged, "Untagged"},
		{LOC.ID.Dashboard_UnusedScheduledWidgetUpdate, "Unused scheduled widget update"},
		{LOC.ID.Dashboard_UsedOnDashbords, "Used on dashbords"},
		{LOC.ID.Dashboard_UseExampleDataInPreview, "Use example data in preview"},
		{LOC.ID.Dashboard_UserId, "User ID"},
		{LOC.ID.Dashboard_UserName, "User name"},
		{LOC.ID.Dashboard_View, "View"},
		{LOC.ID.Dashboard_WidgetIsNotUsedOnAnyDashboard, "Widget is not used on any dashboard"},
		{LOC.ID.Dashboard_WidgetLibrary, "Widget library"},
		{LOC.ID.Dashboard_WidgetManagement, "Widget Management"},
		{LOC.ID.Dashboard_Widgets, "Widgets"},
		{LOC.ID.Dashboard_WidgetTitle, "Widget title"},
		{LOC.ID.Dashboard_WidgetTitleAndSubTitle, "Widget title and sub title"},
		{LOC.ID.Dashboard_WithoutValue, "Without value"},
		{LOC.ID.Dashboard_WithValue, "With value"},
		#endregion

		#region Editors
		{LOC.ID.Editors_RichTextControl_OK, "OK"},
		{LOC.ID.Editors_RichTextControl_Cancel, "Cancel"},
		#endregion Editors

		#region EnumAndConsts
		{LOC.ID.EnumsAndConsts_Filter, "Filter"},
		{LOC.ID.EnumsAndConsts_WebFilter, "Web Filter"},
		{LOC.ID.EnumsAndConsts_RibbonColor_Blue, "Blue"},
		{LOC.ID.EnumsAndConsts_RibbonColor_Green, "Green"},
		{LOC.ID.EnumsAndConsts_RibbonColor_Orange, "Orange"},
		{LOC.ID.EnumsAndConsts_RibbonColor_Purple, "Purple"},
		{LOC.ID.EnumsAndConsts_RibbonColor_Red, "Red"},
		{LOC.ID.EnumsAndConsts_RibbonColor_Teal, "Teal"},
		{LOC.ID.EnumsAndConsts_RibbonColor_Unknown, "Unknown color"},
		{LOC.ID.EnumsAndConsts_RoleGroup_Actions, "Actions"},
		{LOC.ID.EnumsAndConsts_RoleGroup_ActionsImportExport, "Actions - Import/Export"},
		{LOC.ID.EnumsAndConsts_RoleGroup_ContextSensitiveSelectables, "Context-sensitive Selectables"},
		{LOC.ID.EnumsAndConsts_RoleGroup_Dashboard, "Dashboard"},
		{LOC.ID.EnumsAndConsts_RoleGroup_Developer, "Developer"},
		{LOC.ID.EnumsAndConsts_RoleGroup_FeatureData, "Feature Data"},
		{LOC.ID.EnumsAndConsts_RoleGroup_FeatureDataImportExport, "Feature Data - Import/Export"},
		{LOC.ID.EnumsAndConsts_RoleGroup_Log, "Log"},
		{LOC.ID.EnumsAndConsts_RoleGroup_None, "None"},
		{LOC.ID.EnumsAndConsts_RoleGroup_RelatedSortOrderImportExport, "Related Sort Order - Import/Export"},
		{LOC.ID.EnumsAndConsts_RoleGroup_Reporting, "Reporting"},
		{LOC.ID.EnumsAndConsts_RoleGroup_Scheduling, "Scheduling"},
		{LOC.ID.EnumsAndConsts_RoleGroup_Unknown, "(Unknown Role Group)"},
		{LOC.ID.EnumsAndConsts_Role_CanAccessApiTool, "Can access API Tool"},
		{LOC.ID.EnumsAndConsts_Role_CanAccessDashboard, "Can access Dashboard"},
		{LOC.ID.EnumsAndConsts_Role_CanAccessFeatureData, "Can access Feature Data"},
		{LOC.ID.EnumsAndConsts_Role_CanAccessLog, "Can access Log"},
		{LOC.ID.EnumsAndConsts_Role_CanAccessRecycleBin, "Can access Recycle Bin"},
		{LOC.ID.EnumsAndConsts_Role_CanDesignReports, "Can design reports"},
		{LOC.ID.EnumsAndConsts_Role_CanEditSchedules, "Can edit schedules"},
		{LOC.ID.EnumsAndConsts_Role_CanExecuteReports, "Can execute reports"},
		{LOC.ID.EnumsAndConsts_Role_CanExportActions, "Can export actions"},
		{LOC.ID.EnumsAndConsts_Role_CanExportDataFromGrid, "Can export data from grid"},
		{LOC.ID.EnumsAndConsts_Role_CanExportViaReports, "Can export via reports"},
		{LOC.ID.EnumsAndConsts_Role_CanExportRelatedSortOrders, "Can export related sort orders"},
		{LOC.ID.EnumsAndConsts_Role_CanExecuteActions, "Can Execute Actions"},
		{LOC.ID.EnumsAndConsts_Role_CanImportActions, "Can import actions"},
		{LOC.ID.EnumsAndConsts_Role_CanImportData, "Can import data"},
		{LOC.ID.EnumsAndConsts_Role_CanImportFeatureDataWithoutValidation, "Can import feature data without validation"},
		{LOC.ID.EnumsAndConsts_Role_CanImportRelatedSortOrders, "Can import related sort orders"},
		{LOC.ID.EnumsAndConsts_Role_CanManageContextSensitiveSelectables, "Can manage context-sensitive selectables"},
		{LOC.ID.EnumsAndConsts_Role_Unknown, "(Unknown Role)"},

        {LOC.ID.EnumsAndConsts_Languages, "Languages"},
        {LOC.ID.EnumsAndConsts_ImageResolution, "Image resolution"},
        {LOC.ID.EnumsAndConsts_VariantNaming, "Variant naming"},
        {LOC.ID.EnumsAndConsts_BinaryOnDemand, "Binary on demand"},
        {LOC.ID.EnumsAndConsts_BookletPages, "Booklet pages"},
		#endregion

		#region Features
		{LOC.ID.Features_CannotDeleteFeatureXBecauseY, "Cannot delete feature '{featureToDeleteName}' because it is used on the Search Feature '{searchFeatureName}' on value '{searchFeatureValue}'."},
		{LOC.ID.Features_FeatureCannotBeDeletedSince, "The feature cannot be deleted since it is used as either Base- or Value-feature on the following Related Value-features:"},
		{LOC.ID.Features_PleaseDeleteRelatedValueFeatureBefore, "\r\n Please delete the above mentioned Related Value-feature before deleting this."},
		{LOC.ID.Features_ValueFeatureOnX, "Value-feature on '{featureName}'"},
		{LOC.ID.Features_BaseFeatureOnX, "Base-feature on '{featureName}'"},
		{LOC.ID.Features_ValidationNotSupported, "Validation not supported for '{dataType}' dataType"},
		#endregion Features

		#region Feature configuration
		{LOC.ID.FeatureConfiguration_ErrorSavingConfigurationToDb, "Error saving the configuration into Database."},
		{LOC.ID.FeatureConfiguration_ErrorGettingLastConfigOrderFromDb, "Error getting the last configuration order from the Database."},
		{LOC.ID.FeatureConfiguration_ErrorChangingConfigOrderInDb, "Error when changing configuration order in the Database."},
		{LOC.ID.FeatureConfiguration_ErrorUpdatingConfigInDb, "Error updating the configuration into Database."},
		#endregion Feature configuration

		#region FeatureDefinition
		{LOC.ID.FeatureDefinition_RemoteQueryEditButton, "Edit"},
		{LOC.ID.FeatureDefinition_RemoteQueryNewButton, "New"},
		{LOC.ID.FeatureDefinition_Validation_SavingFailedWindowTitle, "Saving failed"},
		{LOC.ID.FeatureDefinition_RemoteFeatureHasInvalidDataPropertyErrorMsg, "Remote feature cannot have '{dataPropertyName}' data property!"},
		#endregion FeatureDefinition

		#region General
		{LOC.ID.General_Language, "Language"},
		{LOC.ID.General_Name, "Name"},
		#endregion General

		#region GUI_ApiQueryTool
		{LOC.ID.GUI_ApiQueryTool_Title, "Renraro API Query Analyzer"},
		{LOC.ID.GUI_ApiQueryTool_ExecuteButton, "Execute"},
		{LOC.ID.GUI_ApiQueryTool_ResultsTab, "Results"},
		{LOC.ID.GUI_ApiQueryTool_ResultsXmlJsonTab, "Results as XML/JSON"},
		{LOC.ID.GUI_ApiQueryTool_MessagesTab, "Messages"},
		{LOC.ID.GUI_ApiQueryTool_AbortChanges, "Abort changes"},
		{LOC.ID.GUI_ApiQueryTool_InvalidApiQuery, "Invalid API Query"},
		{LOC.ID.GUI_ApiQueryTool_DoYouWishToAbortChanges, "Do you wish to abort changes?"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Undo, "Undo"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Cut, "Cut"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Copy, "Copy"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Paste, "Paste"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Clear, "Clear"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_SelectAll, "Select All"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_XmlQuerySnippets, "XML query snippets"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_JsonQuerySnippets, "JSON query snippets"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_InsertRenraroApiXmlQuery, "Insert Renraro API XML query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_InsertRenraroApiJsonQuery, "Insert Renraro API JSON query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_InsertEcommerceApiQuery, "Insert ECommerce API query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_Comment, "Comment"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_QueryBlock, "QUERY block"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_SelectBlock, "SELECT block"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_FromBlock, "FROM block"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_HavingBlock, "HAVING block"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_WhereBlock, "WHERE block"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_OrBlock, "OR block"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_SubBlock, "SUB block"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_WithAllParameters, "{methodName} - With all parameters"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithGreaterThanOperator, "Clause with GREATER THAN operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotEqualOperator, "Clause with NOT EQUAL operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithEqualOperator, "Clause with EQUAL operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLessThanOperator, "Clause with LESS THAN operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithGreaterThanOrEqualOperator, "Clause with GREATER THAN or EQUAL operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLessThanOrEqualOperator, "Clause with LESS THAN or EQUAL operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLikeOperator, "Clause with LIKE operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotLikeOperator, "Clause with NOT LIKE operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithMatchOperator, "Clause with MATCH operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotMatchOperator, "Clause with NOT MATCH opeator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithInOperator, "Clause with IN operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotInOperator, "Clause with NOT IN operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithBetweenOperator, "Clause with BETWEEN operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithHasOperator, "Clause with HAS operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotHasOperator, "Clause with NOT HAS operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithExecuteOperator, "Clause with EXECUTE operator"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithHierarchicalNotation, "Clause with HIERARCHICAL NOTATION"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_DefaultQuery, "Default query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_GetVersionQuery, "Get version query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_DeleteQuery, "Delete query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_InsertQuery, "Insert query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_PagingQuery, "Paging query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_UpdateQuery, "Update query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_RemoteFeatureQuery, "Remote feature query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_ModifiedDateQuery, "Modified date query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_WebsiteQuery, "Website query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_StagingQuery, "Staging query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_XliffQuery, "Xliff query"},
		{LOC.ID.GUI_ApiQueryTool_ContextMenu_Queries_XliffInclExistingTranslationsQuery, "Xliff incl. existing translations query"},
		#endregion GUI_ApiQueryTool

		#region GUI_BinarySaveAs
		{LOC.ID.GUI_BinarySaveAs_CustomFileName, "(Custom file name)"},
		{LOC.ID.GUI_BinarySaveAs_CustomFileName1ofX, "Custom file name (1 of x)"},
		{LOC.ID.GUI_BinarySaveAs_DuplicateFileDetectedError, "There were detected {duplicateFilesCount} duplicate files.\r\n\r\nEnable duplicate file overwrite option or remove the existing duplicate files.\r\n\r\nSelected directory: \r\n  {fileSaveFolder}\r\n\r\nDuplicate files:\r\n  {allDuplicateFilesEachInNewLine}"},
		{LOC.ID.GUI_BinarySaveAs_DuplicateFilesDetectedErrorWindowTitle, "Duplicate files detected"},
		{LOC.ID.GUI_BinarySaveAs_FileName, "File name"},
		{LOC.ID.GUI_BinarySaveAs_FileNameStoredInRenraro, "File name stored in Renraro"},
		{LOC.ID.GUI_BinarySaveAs_FileType, "File type"},
		{LOC.ID.GUI_BinarySaveAs_FoundNoFiles, "There were found no files"},
		{LOC.ID.GUI_BinarySaveAs_FoundNoImages, "There were found no images"},
		{LOC.ID.GUI_BinarySaveAs_ImageConversion, "Image conversion"},
		{LOC.ID.GUI_BinarySaveAs_ImageFormat, "Image format"},
		{LOC.ID.GUI_BinarySaveAs_KeepOriginalFileType, "Keep original file type"},
		{LOC.ID.GUI_BinarySaveAs_OverwriteExistingFiles, "Overwrite existing files"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_FileAlreadyExist, "The file '{fileName}' already exist in selected directory."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_FileNotFound, "File with ID '{binaryId}' was not found."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_FileSavingFailed, "File saving failed. Error: {errorMessage}"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_FileSavingFailedWindowTitle, "Saving of files failed"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_FileSavingFinished, "Saving of files finished. The file was saved."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_FileSavingStopped, "File saving operation was stopped."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_FilesSavingFinishedWindowTitle, "Saving of files finished."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_FilesSavingFinishedWithCount, "Saving of files finished. There were saved {processedFileCount} files."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_ImageSavingFailed, "Image saving failed. Error: {errorMessage}"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_ImageSavingFailedWindowTitle, "Saving of images failed"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_ImageSavingFinished, "Saving of images finished. The image was saved."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_ImageSavingStopped, "Image saving operation was stopped."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_ImagesSavingFinishedWindowTitle, "Saving of images finished."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_ImagesSavingFinishedWithCount, "Saving of images finished. There were saved {processedFileCount} images."},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_ProgressTitleSavingFiles, "Saving files"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_ProgressTitleSavingImages, "Saving images"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_SavingFailedWithMsg, "Saving of files failed. Error: {errorMessage}"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_SavingFile0ofX, "Saving file 0/{totalFileCount}"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_SavingFileProgress, "Saving file {processedFileCount}/{totalFileCount} ({progresStatusInPct}%)"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_SavingImage0OfX, "Saving image 0/{totalImageCount}"},
		{LOC.ID.GUI_BinarySaveAs_SavingProgress_SavingImageProgress, "Saving image {processedFileCount}/{totalImageCount} ({progresStatusInPct}%)"},
		{LOC.ID.GUI_BinarySaveAs_SelectedItems, "Selected items:"},
		{LOC.ID.GUI_BinarySaveAs_SelectFolderWhereToSaveFiles, "Select folder where to save file(s)"},
		{LOC.ID.GUI_BinarySaveAs_SelectFolderWhereToSaveImages, "Select folder where to save image(s)"},
		{LOC.ID.GUI_BinarySaveAs_WindowTitle_SaveFileAs, "Save File As"},
		{LOC.ID.GUI_BinarySaveAs_WindowTitle_SaveFilesAs, "Save Files As"},
		{LOC.ID.GUI_BinarySaveAs_WindowTitle_SaveImageAs, "Save Image As"},
		{LOC.ID.GUI_BinarySaveAs_WindowTitle_SaveImagesAs, "Save Images As"},
		{LOC.ID.GUI_BinarySaveAs_RenraroBinaryId, "Renraro binary ID (GUID)"},
		#endregion GUI_BinarySaveAs

		#region GUI_ChangePasswordWindow
		{LOC.ID.GUI_ChangePasswordWindow_Title, "Set Password"},
		{LOC.ID.GUI_ChangePasswordWindow_GroupBoxName, "Set Password"},
		{LOC.ID.GUI_ChangePasswordWindow_OldPassword, "Old Password"},
		{LOC.ID.GUI_ChangePasswordWindow_NewPassword, "New Password"},
		{LOC.ID.GUI_ChangePasswordWindow_ConfirmNewPassword, "Confirm new Password"},
		#endregion

		#region GUI_ContextSensitiveSelectables
		{LOC.ID.GUI_ContextSensitiveSelectables_CreateNewConfigurationWindowTitle, "Create a New Context-sensitive Selectable Feature Configuration"},
		{LOC.ID.GUI_ContextSensitiveSelectables_CreateNewConfigurationWindow_CreateButton, "Create"},
		{LOC.ID.GUI_ContextSensitiveSelectables_CreateNewConfigurationWindow_SelectFeature, "Select feature"},
		{LOC.ID.GUI_ContextSensitiveSelectables_CreateNewConfigurationWindowError_ChangingOfWindowStateFailedWithContext, "Error while changing window state. Context: {context}. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_CreateNewConfigurationWindowError_SelectingContextSensitiveFeatureFailed, "Error while selecting context-sensitive feature. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_CreateNewConfigurationWindowError_SelectingControllingFeatureFailed, "Error while selecting controlling feature. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_CreateNewConfigurationWindow_CreatingContextSensitiveConfiguration, "Creating context-sensitive selectable feature configuration"},

		{LOC.ID.GUI_ContextSensitiveSelectables_MenuButton_New, "New"},
		{LOC.ID.GUI_ContextSensitiveSelectables_MenuButton_Edit, "Edit"},
		{LOC.ID.GUI_ContextSensitiveSelectables_MenuButton_Delete, "Delete"},
		{LOC.ID.GUI_ContextSensitiveSelectables_MenuButton_Refresh, "Refresh"},
		{LOC.ID.GUI_ContextSensitiveSelectables_MenuButton_ShowViolations, "Show violations"},
		{LOC.ID.GUI_ContextSensitiveSelectables_MenuButton_Export, "Export"},
		{LOC.ID.GUI_ContextSensitiveSelectables_MenuButton_Import, "Import"},

		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowTitle, "Context-sensitive Selectable Setup"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowConfirm_SetupWindowConfirm, "Confirm"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowConfirm_DeleteOperationIsNotReversableAreYouSureYouWantToContinue, "The delete operation is not reversable.\r\n\r\nAre you sure you want to continue?"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_SetupWindowError, "Context-sensitive Selectable setup error"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowErrorWithMsg, "Context-sensitive Selectable setup error. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_ConfigurationDelectionFailed, "Deletion of existing configuration failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_CreationOfNewConfigurationFailed, "Creation of new configuration failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_LoadingOfExistingConfigurationFailed, "Loading of existing configuration failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_ShowViolationsFailed, "Loading of configuration violations failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_ExportOfConfigurationFailed, "Export of existing configuration failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_ImportOfConfigurationFailed, "Import of configuration failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_RefreshFailed, "Data refresh failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowError_ConfigurationEnabledStatusUpdateFailed, "Configuration enabled status update failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowSuccess_SetupWindowSuccess, "Success"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowSuccess_ContextSensitiveSelectableConfigurationWasEnabled, "Context-sensitive selectable feature configuration status was updated"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowSuccess_ContextSensitiveSelectableConfigurationWasDeleted, "Context-sensitive selectable feature configuration was deleted"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowWarning_SetupWindowWarning, "Context-sensitive Selectable setup warning"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowWarning_SetupHasViolationsDoYouWantToContinue, "Selected context-sensitive selectable configuration has violations.\r\n\r\nDo you want to continue?"},

		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowColumnName_Enabled, "Enabled"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowColumnName_BaseFeature, "Base feature"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowColumnName_ContextSensitiveFeature, "Context-sensitive Feature"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowColumnName_ControllingFeature, "Controlling Feature"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowColumnName_HasViolatons, "Has Violations"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowColumnName_ModifiedDate, "Modified Date"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindowColumnName_ModifiedBy, "Modified By"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupWindow_OperationFailed, "Operation failed"},

		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindowTitle, "Edit Context-sensitive Selectable Feature Configuration"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindowErrorWithMsg, "Context-sensitive Selectable feature configuration loading error. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindowError_ContextSensitiveItemsRefreshFailed, "Refresh of context-senstive feature items failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindowError_ContextSensitiveItemsStatusUpdateFailed, "Item status value update failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindowError_MasterCheckboxValueUpdateFailed, "Master checkbox value update failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindowError_VisibleItemsValueUpdateFailed, "Visible items status update failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindowError_ControllingItemsRefreshFailed, "Refresh of controlling feature items failed. Error: {errorMsg}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindowError_SelectionOfControllingItemFailed, "Selection of controlling feature item failed. Error: {errorMsg}"},

		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindow_BaseFeatureWithName, "Base Feature: {baseFeatureName}"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindow_ControllingFeature, "Controlling Feature"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindow_ContextSensitiveFeature, "Context-sensitive Feature"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindow_OperationFailed, "Operation failed"},
		{LOC.ID.GUI_ContextSensitiveSelectables_SetupItemWindow_EmptyItemValue, "[empty]"},
		#endregion

		#region GUI_Deployment
		{LOC.ID.GUI_Deployment_BoolToStringDisabled, "Disabled"},
		{LOC.ID.GUI_Deployment_BoolToStringEnabled, "Enabled"},
		{LOC.ID.GUI_Deployment_LocalizablePropertyDoesNotMatchErrorMessage, "The matched feature {targetFeatureName} differs in setting Localizable! Source value: {sourceFeatureLocalizablePropertyValue} Target value: {targetFeatureLocalizablePropertyValue}"},
		{LOC.ID.GUI_Deployment_MultivaluePropertyDoesNotMatchErrorMessage, "The matched feature {targetFeatureName} differs in setting Multivalues! Source value: {sourceFeatureMultiValuesPropertyValue} Target value: {targetFeatureMultiValuesPropertyValue}"},
		#endregion GUI_Deployment

		#region GUI_Errors
		{LOC.ID.GUI_ErrorAddingFeature, "Error Adding Feature"},
		{LOC.ID.GUI_ErrorMovingFeature, "Error Moving Feature"},
		#endregion

		#region GUI_FeatureDataPermissions
		{LOC.ID.GUI_FeatureDataPermissions_Items, "Items"},
		{LOC.ID.GUI_FeatureDataPermissions_Values, "Feature Values"},
		{LOC.ID.GUI_FeatureDataPermissions_User, "User"},
		{LOC.ID.GUI_FeatureDataPermissions_Type, "Type"},
		{LOC.ID.GUI_FeatureDataPermissions_CanRead, "Read"},
		{LOC.ID.GUI_FeatureDataPermissions_CanEdit, "Edit"},
		{LOC.ID.GUI_FeatureDataPermissions_CanMove, "Move"},
		{LOC.ID.GUI_FeatureDataPermissions_CanCreate, "Create"},
		{LOC.ID.GUI_FeatureDataPermissions_CanDelete, "Delete"},
		{LOC.ID.GUI_FeatureDataPermissions_CanReadValues, "Read"},
		{LOC.ID.GUI_FeatureDataPermissions_CanEditValues, "Edit"},
		{LOC.ID.GUI_FeatureDataPermissions_CanSelectValues, "Select"},
		{LOC.ID.GUI_FeatureDataPermissions_CanDeSelectValues, "Deselect"},
		#endregion GUI_FeatureDataPermissions

		#region GUI_FeatureDataImporter
		{LOC.ID.GUI_FeatureDataImporter_NoCultureSelectedTextForLocalPc, "Same as regional setting on local machine (default)"},
		{LOC.ID.GUI_FeatureDataImporter_NoCultureSelectedTextForApplicationServer, "Same as regional setting on Renraro application server (default)"},
		{LOC.ID.GUI_FeatureDataImporter_IncomingDataCultureLabel, "Date- and number format in import file"},
		{LOC.ID.GUI_FeatureDataImporter_DataCannotBeImportedToRootFeature, "Data cannot be imported to the root grouping feature"},
		{LOC.ID.GUI_FeatureDataImporter_FeatureDataImporterTitle, "Feature Data Importer"},
		{LOC.ID.GUI_FeatureDataImporter_FeatureToImportToLabel, "Feature to import to"},
		{LOC.ID.GUI_FeatureDataImporter_SelectableFeatureValidationLabel, "Selectable feature validation"},
		{LOC.ID.GUI_FeatureDataImporter_ImportMethodLabel, "Import method"},
		{LOC.ID.GUI_FeatureDataImporter_ImportMethodOptions_KeepExistingValuesWhenMissingInImport,"Keep existing values when missing in import"},
		{LOC.ID.GUI_FeatureDataImporter_ImportMethodOptions_DeleteExistingValuesWhenMissingInImport,"Delete existing values when missing in import"},
		{LOC.ID.GUI_FeatureDataImporter_ValidationMethodOptions_NoValidation,"No validation"},
		{LOC.ID.GUI_FeatureDataImporter_ValidationMethodOptions_ValidateSelectedFeatures,"Validate $-prefixed features"},
		{LOC.ID.GUI_FeatureDataImporter_ValidationMethodOptions_ValidateAllFeatures,"Validate all features"},
		{LOC.ID.GUI_FeatureDataImporter_KeepTheFirstOccurrenceOfRecordsWithDuplicateKeys, "Keep the first occurrence of records with duplicate keys"},
		{LOC.ID.GUI_FeatureDataImporter_PleaseSelectFeatureBeforeLoadingData, "Please select feature before loading data"},
		{LOC.ID.GUI_FeatureDataImporter_PleaseSelectFeatureToImportTo, "Please select a feature to import to"},
		{LOC.ID.GUI_FeatureDataImporter_SelectFeatureToImportTo, "Select feature to import to"},
		{LOC.ID.GUI_FeatureDataImporter_TheDesiredImportFeatureDoesNotExist, "The desired import feature does not exist!"},
		{LOC.ID.GUI_FeatureDataImporter_DataCannotBeImportedToExplicitFeature, "Data cannot be imported to explicit feature."},
		{LOC.ID.GUI_FeatureDataImporter_DataCanBeImportedOnlyToSelectableBaseFeature, "Data can be imported only to selectable base feature."},
		#endregion GUI_FeatureDataImporter

		#region GUI_Features
		{LOC.ID.GUI_Features_FeatureItemSecurityNone, "None"},
		{LOC.ID.GUI_Features_FeatureItemSecurityGiveAccess, "Give Access"},
		{LOC.ID.GUI_Features_FeatureItemSecurityRestrainAccess, "Restrain Access"},
		{LOC.ID.GUI_Features_CouldNotBeSaved_CannotUseRemoteOfTheTypeSync, "The feature could not be saved. Cannot use remote of the type sync."},
		{LOC.ID.GUI_Features_CouldNotBeSaved_IncorrectSelectionAllowMultiple, "Feature could not be saved. A feature which does not Allow Multiple cannot have the following properties enabled: {requiredDataPropertyValue}"},
		{LOC.ID.GUI_Features_CouldNotBeSaved_IncorrectSelectionSelectable, "Feature could not be saved. A feature which is not Selectable cannot have the following properties enabled: {requiredDataPropertyValue1}, {requiredDataPropertyValue2}, {requiredDataPropertyValue3}"},
		{LOC.ID.GUI_Features_CouldNotBeSaved_IncorrectSelectionBoolean, "Feature could not be saved. A Boolean feature cannot have the following properties enabled: {requiredDataPropertyValue1}, {requiredDataPropertyValue2}"},
		{LOC.ID.GUI_Features_CouldNotBeSaved_IncorrectSelectionRelatedValue, "Feature could not be saved. A Related Value feature cannot have the following properties enabled: {requiredDataPropertyValue1}, {requiredDataPropertyValue2}, {requiredDataPropertyValue3}, {requiredDataPropertyValue4} or have remote values set"},
		{LOC.ID.GUI_Features_CouldNotBeSaved_IncorrectSelectionSearch, "Feature could not be saved. A Search feature cannot have the following properties enabled: {requiredDataPropertyValue1}"},
		{LOC.ID.GUI_Features_CouldNotBeSaved_IncorrectSelectionTable, "Feature could not be saved. A Table feature cannot have the following properties enabled: {requiredDataPropertyValue1}, {requiredDataPropertyValue2} or have remote values set and {requiredDataPropertyValue3} must be enabled"},
		{LOC.ID.GUI_Features_CouldNotBeSaved_PleaseSelectRemoteDataField, "Please select the Remote Data Field"},
		{LOC.ID.GUI_Features_CouldNotBeSaved_RemoteFeatureCannotHaveTheFollowingPropertiesEnabled, "Remote feature cannot have the following properties enabled: {requiredDataPropertyValue1}, {requiredDataPropertyValue2}, {requiredDataPropertyValue3}, {requiredDataPropertyValue4}, {requiredDataPropertyValue5}"},
		{LOC.ID.GUI_Features_Disabled, "disabled"},
		{LOC.ID.GUI_Features_Enabled, "enabled"},
		{LOC.ID.GUI_Features_FeatureNameIsReservedByRenraro, "Feature name may not be {featureName} since that name is reserved by Renraro!"},
		{LOC.ID.GUI_Features_NameCannotBeginWithANumberAndAllCharactersMustBeAlphaNumeric, "Feature name cannot begin with a number and all characters must be alpha numeric"},
		{LOC.ID.GUI_Features_NameMayNotBeEmpty, "Feature name may not be empty"},
		{LOC.ID.GUI_Features_NameMustBeUnique, "Name must be unique"},
		{LOC.ID.GUI_Features_TheBaseFeatures, "The base feature: "},
		{LOC.ID.GUI_Features_TheChildFeatures, "The child feature: "},
		{LOC.ID.GUI_Features_TheDataPropertyValueMustBe, "The data property value must be: "},
		{LOC.ID.GUI_Features_TheFeatureIsAnIdentityInheritanceBaseFeatureAndItHasSomeDataPropertiesWhichDoNotMatchTheDataPropertiesOfItsChildFeature, "The feature is an identity base feature and it has some data properties which do not match the data properties of its children."},
		{LOC.ID.GUI_Features_TheFeatureIsAnIdentityInheritanceChildFeatureAndItHasSomeDataPropertiesWhichDoNotMatchTheDataPropertiesOfItsParentFeature, "The feature is an identity inheritance child feature and it has some data properties which do not match its parent (base) feature data properties."},
		{LOC.ID.GUI_Features_TheFeatureNameIsTooLong, "The feature name is too long"},
		{LOC.ID.GUI_Features_TheInvalidDataProperty, "The invalid data property: "},
		#endregion GUI_Features
		
		#region GUI_FormTemplate
		{LOC.ID.GUI_FormTemplate_CancelButton, "Cancel"},
		{LOC.ID.GUI_FormTemplate_OkButton, "OK"},
		#endregion GUI_FormTemplate

		#region GUI_Grid
		{LOC.ID.GUI_Grid_ContextMenu_SaveFileAs, "Save File As..."},
		{LOC.ID.GUI_Grid_ContextMenu_SaveFilesAs, "Save Files As..."},
		{LOC.ID.GUI_Grid_ContextMenu_SaveImageAs, "Save Image As..."},
		{LOC.ID.GUI_Grid_ContextMenu_SaveImagesAs, "Save Images As..."},
		{LOC.ID.GUI_Grid_ContextMenu_Translate, "Translate"},
		{LOC.ID.GUI_Grid_ExecuteActionInContextOfItems, "Execute Action in context of Items"},
		{LOC.ID.GUI_Grid_Ordering_CustomOrderingNotAllowed, "Custom ordering not allowed" },
		{LOC.ID.GUI_Grid_Ordering_CustomOrderingNotAllowedBecauseOfFilter, "Custom ordering of filtered items is not allowed" },
		{LOC.ID.GUI_Grid_Ordering_CustomOrderingNotAllowedForThisFeature, "Custom ordering is not allowed on this feature" },
		{LOC.ID.GUI_Grid_Ordering_CustomOrderingNotAllowedBecauseOfShowFamily, "Custom ordering is not allowed when Show Family is enabled" },
		{LOC.ID.GUI_Grid_SaveAsFailedWindowTitle, "Saving failed."},
		{LOC.ID.GUI_Grid_SaveAsFailedWithMsg, "Saving failed. Error: {errorMessage}"},
		{LOC.ID.GUI_Grid_View_DefinedByFilter, "Defined by filter"},
		{LOC.ID.GUI_Grid_View_DefinedByCategorizer, "Defined by categorizer"},
		{LOC.ID.GUI_Grid_View_ReservedViewNameErrorMessage, "The view name '{viewName}' is reserved and could not be used to save a custom view."},
		{LOC.ID.GUI_Grid_View_TranslateItemsErrorMessage, "Error translating items!"},
		#endregion GUI_Grid

		#region GUI_ImageAdvancedSaveAs
		{LOC.ID.GUI_ImageAdvancedSaveAs_ButtonResetToDefaults, "Reset to defaults"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ColorProfileName_AdobeRgb, "AdobeRGB 1998"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ColorProfileName_Original, "Original"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ColorProfileName_ProPhoto, "ProPhoto"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ColorProfileName_SRgb, "sRGB"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_FitName_AspectRatio, "Aspect Ratio"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_FitName_Crop, "Crop"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_FitName_Exact, "Exact"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_FitName_Fit, "Fit"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_FitName_Smart, "Smart"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ImageOptions_BackgroundColorForTransparency, "Background color for transparency"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ImageOptions_ColorProfile, "Color profile"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ImageOptions_JpgQuality, "JPG quality"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ImageOptions_TabName, "Image Options"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ImageOptions_TiffCompression, "TIFF compression"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_NoImagesForProcessingError, "There were no images selected to be processed."},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_AspectRatio, "Aspect ratio"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_CanvasColor, "Canvas color"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_Enable, "Enable"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_Fit, "Fit"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_Height, "Height"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_Pixels, "pixels"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_TabName, "Resize Image"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_UsePointOfInterest, "Use point-of-interest if available"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_ResizeImage_Width, "Width"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_FileAlreadyExist, "Image '{fileName}' already exist in selected directory and could not be overwritten. Error: {errorMessage}"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageDataNotFoundError, "Image '{fileName}' data with ID '{binaryId}' was not found."},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageNotFoundError, "Image '{fileName}' with ID '{binaryId}' was not found."},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageProcessingErrorWindowTitle, "Error in selected options."},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageSavingFinishedWindowTitle, "Saving of images finished"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageSavingStoppedWindowTitle, "Saving of images stopped"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_ImageWritingFailed, "Image '{fileName}' writing failed. Error: {errorMessage}"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_ParameterNotValidError, "Parameter '{parameterName}' value '{parameterValue}' is not valid. It should be >0."},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_ProgressTitle, "Saving images"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedErrorMessageWithStatus, "Saving image {processedFileCount}/{totalFileCount} ({progressInPct}%)"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedErrorMessage, "Image saving failed. Error: {errorMessage}."},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedErrorMessageWithCountAndList, "Saving of {numberOfFailedImages} images failed: {allFailedImages}"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedWithMsg, "Saving of images failed. Error: {errorMessage}"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingImage0OfTotal, "Saving image 0/{imageCount}"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfImagesFailedWindowTitle, "Saving of images failed"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfImagesFinished, "Saving of images finished."},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfSomeImagesFailedWindowTitle, "Saving of some images failed"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingWasStoppedMessage, "Image saving operation was stopped."},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SavingImagesProgress_StatusInfo, "Saved: {savedCount}, failed: {failedCount}, not processed: {notProcessedCoun}"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_SelectedSaveFoldNotFoundAndCouldNotBeCreated, "Selected save folder '{selectedFolder}' does not exist and could not be created. Error: {errorMessage}"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_TiffCompressionName_LZW, "LZW"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_TiffCompressionName_None, "None"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_TiffCompressionName_ZIP, "ZIP"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_WindowTitle_SaveImageAs, "Save Image As"},
		{LOC.ID.GUI_ImageAdvancedSaveAs_WindowTitle_SaveImagesAs, "Save Images As"},
		#endregion GUI_ImageAdvancedSaveAs

		#region GUI_ImagePreviewer
		{LOC.ID.GUI_ImagePreviewer_Button_SaveImageAs, "Save original image as"},
		{LOC.ID.GUI_ImagePreviewer_Button_SetImagePoi, "Set image point-of-interest"},
		{LOC.ID.GUI_ImagePreviewer_Button_ZoomDropDownList, "Set image zoom level"},
		{LOC.ID.GUI_ImagePreviewer_Button_FitImage, "Fit image"},
		{LOC.ID.GUI_ImagePreviewer_Button_FitImageWidth, "Fit image width"},
		{LOC.ID.GUI_ImagePreviewer_MetadataParameter, "Parameter"},
		{LOC.ID.GUI_ImagePreviewer_MetadataValue, "Value"},
		#endregion

		#region GUI_ImportExportLogViewer
		{LOC.ID.GUI_ImportExportLogViewer_LogSizeInKbName, "Log Size (KB)"},
		{LOC.ID.GUI_ImportExportLogViewer_DeleteSelectedButton, "Delete Selected"},
		{LOC.ID.GUI_ImportExportLogViewer_SelectColumnName, "Select"},
		{LOC.ID.GUI_ImportExportLogViewer_AreYouSureYouWantToDeleteText, "Are you sure that you want to delete selected logs?"},
		{LOC.ID.GUI_ImportExportLogViewer_AreYouSureYouWantToDeleteWindowTitle, "Delete confirmation"},
		{LOC.ID.GUI_ImportExportLogViewer_DeleteOfLogsFailedText, "Selected log deletion failed\r\n\r\nError: {errorMessage}"},
		{LOC.ID.GUI_ImportExportLogViewer_DeleteOfLogsFailedWindowTitle, "Deletion failed"},
		{LOC.ID.GUI_ImportExportLogViewer_DeletingOfLogsCanceled, "Deletion of logs canceled"},
		{LOC.ID.GUI_ImportExportLogViewer_DeletingLogs, "Deleting logs"},
		{LOC.ID.GUI_ImportExportLogViewer_LogDeletionWarningText, "{numberOfLogs} logs could not be deleted."},
		{LOC.ID.GUI_ImportExportLogViewer_LogDeletionWarningWindowTitle, "Log deletion status"},
		#endregion

		#region GUI_ItemEditor
		{LOC.ID.GUI_ItemEditor_SavingChangesProgressCaption, "Saving changes..." },
		{LOC.ID.GUI_ItemEditor_UpdateAndRepopulateProgressCaption, "Repopulating Item Editor..." },
		#endregion GUI_ItemEditor

		#region GUI_Output
		{LOC.ID.GUI_Output_Languages, "Languages"},
		{LOC.ID.GUI_Output_OutputDataType, "Data Type"},
		#endregion GUI_Output

		#region GUI_Reports
		{LOC.ID.GUI_Reports_LookupImageResolutionOptions_High, "High"},
		{LOC.ID.GUI_Reports_LookupImageResolutionOptions_Low, "Low"},
		{LOC.ID.GUI_Reports_LookupImageResolutionOptions_Original, "Original"},
		{LOC.ID.GUI_Reports_LookupImageResolutionOptions_Custom, "Custom"},
		{LOC.ID.GUI_Reports_LookupImageResolutionOptions_Medium, "Medium"},
		#endregion GUI_Reports

		#region GUI_ReportDialog
		{LOC.ID.GUI_ReportDialog_ReportFolder_AllReports, "All reports"},
		#endregion GUI_ReportDialog

		#region GUI_Scheduler
		{LOC.ID.GUI_Scheduler_EditTrigger_LocalTimeTooltip, "Local time in '{timeZoneName}' time zone" },
		{LOC.ID.GUI_Scheduler_EditTrigger_NextRunTimeColumnCaption, "Run time (local)" },
		#endregion

		#region GUI_SetImagePoi
		{LOC.ID.GUI_SetImagePoi_CenterPoiButton, "Centre Point-of-Interest"},
		{LOC.ID.GUI_SetImagePoi_LoadingImage_LoadingImageFailedWithMsg, "Image data loading failed. Error: {errorMessage}"},
		{LOC.ID.GUI_SetImagePoi_SavingProgress_PoiSavingFailed, "POI saving failed. Error: {errorMessage}"},
		{LOC.ID.GUI_SetImagePoi_SavingProgress_PoiSavingFailedWindowTitle, "Saving of POI failed"},
		{LOC.ID.GUI_SetImagePoi_SavingProgress_PoiSavingStopped, "POI saving operation was stopped."},
		{LOC.ID.GUI_SetImagePoi_SavingProgress_PoiSavingStoppedWindowTitle, "Saving stopped"},
		{LOC.ID.GUI_SetImagePoi_SavingProgress_ProgressTitleSavingPoi, "Saving POI value"},
		{LOC.ID.GUI_SetImagePoi_SavingProgress_SavingFailedWithMsg, "Saving of image POI failed. Error: {errorMessage}"},
		{LOC.ID.GUI_SetImagePoi_SavingProgress_SavingPoiDone, "POI value was saved"},
		{LOC.ID.GUI_SetImagePoi_WindowTitle_SetImagePoi, "Set Image Point-of-Interest"},
		#endregion GUI_SetImagePoi

		#region GUI_SetUserPasswordWindow
		{LOC.ID.GUI_SetUserPasswordWindow_Title, "Set Password for {userId}"},
		{LOC.ID.GUI_SetUserPasswordWindow_GroupBoxName, "Set Password for {userId}"},
		{LOC.ID.GUI_SetUserPasswordWindow_NewPassword, "New Password"},
		{LOC.ID.GUI_SetUserPasswordWindow_ConfirmNewPassword, "Confirm new Password"},
		#endregion

		#region GUI_Settings
		{LOC.ID.GUI_Settings_ActiveDirectory_GroupExsistInAnotherOrganizationUnit, "Active Directory syncronization failed because of: Group is already created in another organizationUnit"},
		{LOC.ID.GUI_Settings_ActiveDirectory_NotPossibleToSaveGroupsBecauseOfAdminUser, "Active Directory syncronization failed because of: Admin user or password is not correct or missing admin rights"},
		{LOC.ID.GUI_Settings_ActiveDirectory_Saving, "Saving Active Directory settings"},
		{LOC.ID.GUI_Settings_ActiveDirectory_CheckingInactiveUsers, "Synchronizing inactive users from Active Directory"},
		{LOC.ID.GUI_Settings_ActiveDirectory_SyncInactiveUsersButton, "Sync with AD"},
		{LOC.ID.GUI_Settings_NoUserToMigrate, "No user to migrate"},
		{LOC.ID.GUI_Settings_ActiveDirectory_MigrateDescription, "Migrate Renraro Users to AD Users"},
		{LOC.ID.GUI_Settings_ActiveDirectory_LoginOptions, "Login options"},

		{LOC.ID.GUI_Settings_BinaryStorage_BinaryStorage, "Binary Storage"},
		{LOC.ID.GUI_Settings_BinaryStorage_MigrationCannotStartMessage, "Migration manager cannot start, because Storage service v{cloudServiceVersion} is in use while Renraro expected Storage service with v{expectedCloudServiceVersion}!is in use while Renraro expected Storage service with v{expectedCloudServiceVersion}!"},
		{LOC.ID.GUI_Settings_BinaryStorage_MigrationCannotStartMessageBecauseStorageServiceWasNotFound, "Migration manager cannot start, because Storage service was not found!"},
		{LOC.ID.GUI_Settings_BinaryStorage_MigrationCannotStartWindowTitle, "Migration manager cannot start"},
		{LOC.ID.GUI_Settings_BinaryStorage_RenraroExpectedStorageServiceWithVersion, "Renraro expected Storage service v'{expectedServiceVersion}'."},
		{LOC.ID.GUI_Settings_BinaryStorage_StorageServiceFoundWithVersion, "Storage service found. Version: v{cloudServiceVersion}"},
		{LOC.ID.GUI_Settings_BinaryStorage_StorageServiceLocationCannotBeEmpty, "Storage service location parameter cannot be empty."},
		{LOC.ID.GUI_Settings_BinaryStorage_StorageServiceLocationCannotBeEmptyBecauseThereAreNotLocalBinariesInDb, "Storage service location parameter cannot be empty because there are not local binaries in DB."},
		{LOC.ID.GUI_Settings_BinaryStorage_StorageServiceLocationNotValidUri, "Storage service location parameter '{serviceUrl}' is not a valid URL."},
		{LOC.ID.GUI_Settings_BinaryStorage_StorageServiceLocationNotValidScheme, "Storage service location parameter '{serviceUrl}' is not valid. The URL must start with 'https://'."},
		{LOC.ID.GUI_Settings_BinaryStorage_StorageServiceApiKeyCannotBeEmpty, "Storage service API Key parameter cannot be empty."},
		{LOC.ID.GUI_Settings_BinaryStorage_StorageServiceApiKeyCannotBeEmptyBecauseThereAreNotLocalBinariesInDb, "Storage service API Key parameter cannot be empty because there are not local binaries in DB."},
		{LOC.ID.GUI_Settings_BinaryStorage_StorageServiceApiKeyNotValidGUID, "Storage service API Key parameter '{serviceApiKey}' is not valid. Expected GUID type key."},

		{LOC.ID.GUI_Settings_FixInvalidImages_ProgressTitle, "Invalid image repair tool"},
		{LOC.ID.GUI_Settings_FixInvalidImages_CheckingImageStatusInDb, "Checking image status in DB"},
		{LOC.ID.GUI_Settings_FixInvalidImages_ProcessingImageData, "Processing {imageLocation} image data..."},
		{LOC.ID.GUI_Settings_FixInvalidImages_OperationXStatusCurrentVsTotalVsPct, "Operation '{operationName}' ({imageLocation}) \r\nStatus: {processedImagesCount}/{totalImageCount} ({progressInPct}%)"},
		{LOC.ID.GUI_Settings_FixInvalidImages_OperationXWasCompleted, "Operation '{operationName}' ({imageLocation}) was completed"},
		{LOC.ID.GUI_Settings_FixInvalidImages_OperationXWasCompletedWithMsg, "Operation '{operationName}' ({imageLocation}) was completed. {message}"},
		{LOC.ID.GUI_Settings_FixInvalidImages_OperationXFailedWithMsg, "Operation '{operationName}' ({imageLocation}) failed. Error: {errorMessage}"},
		{LOC.ID.GUI_Settings_FixInvalidImages_ThereWereFoundNoImagesToBeFixed, "Where were found no images to be fixed in the {imageLocation}."},
		{LOC.ID.GUI_Settings_FixInvalidImages_InvalidImageRepairToolFailedWithMsg, "Invalid image repair tool failed while processing {imageLocation} images. Error: {errorMessage}"},
		{LOC.ID.GUI_Settings_FixInvalidImages_FoundXImagesInYToFixDoYouWantToRepairTheseImages, "Found {imageCount} invalid images in {imageLocation}.\r\n\r\nDo you want to repair these images?"},
		{LOC.ID.GUI_Settings_FixInvalidImages_ImagesInX, "Images in {imageLocationName}"},
		{LOC.ID.GUI_Settings_FixInvalidImages_FixingImagesInX, "Fixing images in {imageLocation}"},
		{LOC.ID.GUI_Settings_FixInvalidImages_FixFinishedWindowTitle, "Fixing of invalid images finished"},
		{LOC.ID.GUI_Settings_FixInvalidImages_FixFailedWindowTitle, "Fixing of invalid images failed"},
		{LOC.ID.GUI_Settings_FixInvalidImages_ReportWindowTitle, "Report"},
		{LOC.ID.GUI_Settings_FixInvalidImages_ReportMessage, "Image processing results (DB / Cloud)\r\n - Not processed: {notProcessedCountDb} / {notProcessedCountCloud}\r\n - Processing error: {processingErrorCountDb} / {processingErrorCountCloud}\r\n - Unfixable empty: {unfixableCountDb} / {unfixableCountCloud}\r\n - Unfixable but loading: {unfixableLoadingCountDb} / {unfixableLoadingCountCloud}\r\n - Unfixable not loading: {unfixableNotLoadingCountDb} / {unfixableNotLoadingCountCloud}\r\n - Fixable: {fixableCountDb} / {fixableCountCloud}\r\n - Failed to fix: {failedToFixCountDb} / {failedToFixCountCloud}\r\n - Fixed:  {fixedCountDb} / {fixedCountCloud}\r\n\r\nDo you want to open the detailed report?"},


		{LOC.ID.GUI_Settings_Groups_NotPossibleToAddADUserTOGroup, "Not possible to add Active Directory User to group"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_BinariesWereUpdatedButSomeFailed, "Binaries with missing image metadata were updated, but there were several which failed:{failedBinaries}"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_BinariesWereUpdatedWithCountOfUpdated, "Binaries with missing image metadata were updated.\r\nThere were {countOfNewImageMetadataCreations} new creations and {countOfExistingImageMetadataUpdatesInTheCloud} updates."},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_FailedBinaryErrorMsg, "ID: {binaryId}, Variant: {binaryVariant}. Error: {errorMessage}"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_FailedBinaryInfoMsg, "ID: {binaryId}, Variant: {binaryVariant}. Error: binary not found"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_FoundNoBinariesForMetadataSync, "There were found no binaries which need image metadata processing."},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_FoundXBinariesForMetadataSync, "Found {totalCount} binaries for image metadata sync."},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_MisingImageMetadataWasUpdated, "Missing image metadata was updated"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_ProcessedBinaries0OfTotal, "Processed binaries 0/{totalCount}"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_ProcessedBinariesCountVsTotalAndPct, "Processed binaries {processedBinariesCount}/{totalCount} ({progressInPct}%)"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_ProgressTitle, "Updating missing image metadata"},
        {LOC.ID.GUI_Settings_UpdateImageMetadata_SearchingForBinariesWithoutImageMetadata, "Searching for binaries which have no image metadata or which may need to be synchronized with Cloud storage."},

        {LOC.ID.GUI_Settings_MultiFactorAuthentication_FromAddress, "From address"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_FromName, "From name"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_GenerateSignInBackupCodes, "Generate sign in backup codes"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_Host, "Host"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_MultiFactorSignInBackupCodes, "Multi factor sign in backup codes:"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_OnlyUseMultiFactorToWebClientLogin, "Only use multi factor on web client login"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_Password, "Password"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_PleaseEnterAHost, "Please enter a host address"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_PleaseEnterAPassword, "Please enter a password"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_PleaseEnterAPort, "Please enter a port number"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_PleaseEnterAUserName, "Please enter a user name"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_Port, "Port"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_SendTestEmail, "Send test Email"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_TheSignInBackupCodesIsHidden, "The sign in backup codes is hidden"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_TheSpecifiedEmailIsNotAnValidEmailAddress, "The specified e-mail is not an valid e-mail address"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_TheSpecifiedHostIsNotAValidURL, "The specified host is not a valid URL"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_UserName, "User name"},
        {LOC.ID.GUI_Settings_MultiFactorAuthentication_UseSsl, "Use auto SSL/TLS"},
        {LOC.ID.GUI_Settings_UpdateImageMetadata_SomeDataUpdatedButOperationCancelled, "Image metadata was updated for some binaries, but the operation was cancelled."},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_UpdateFailedWindowTitle, "Update of missing image metadata failed"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_UpdateFinishedWindowTitle, "Update of missing image metadata finished"},
		{LOC.ID.GUI_Settings_UpdateImageMetadata_UpdateOfMetadataFailed, "Update of binaries with missing image metadata failed. Error: {errorMessage}"},
		{LOC.ID.GUI_Settings_Translation_Translations, "Translations"},
		{LOC.ID.GUI_Settings_Translation_TranslationService, "Translation Service"},
		{LOC.ID.GUI_Settings_Translation_ActiveService, "Active Service"},
		{LOC.ID.GUI_Settings_Translation_APIKey, "API Key"},
		{LOC.ID.GUI_Settings_Translation_Validation_Error, "Translate settings validation error"},
		{LOC.ID.GUI_Settings_Translation_Validation_GoogleTranslateAPIKeyMissing, "Google Translate API key must be entered!"},
		{LOC.ID.GUI_Settings_Translation_Validation_DeepLAPIKeyMissing, "DeepL API key must be entered!"},

		{LOC.ID.GUI_Settings_Support_GarbageCollect, "Garbage Collect" },
		{LOC.ID.GUI_Settings_Support_UpdateStatistics, "Update Statistics" },
		{LOC.ID.GUI_Settings_Support_ResetCache, "Reset Cache" },
		{LOC.ID.GUI_Settings_Support_UpdateImageMetadata, "Update Image Metadata" },
		#endregion Settings

		#region GUI_SystemInformation
		{LOC.ID.GUI_SystemInformation_SystemInformation, "System Information"},
		{LOC.ID.GUI_SystemInformationGroupBox_RenraroVersion, "Version"},
		{LOC.ID.GUI_SystemInformationGroupBox_SystemInfo, "System Info"},
		{LOC.ID.GUI_SystemInformationGroupBox_DatabaseVersion, "Database version"},
		{LOC.ID.GUI_SystemInformationGroupBox_ViewEULA, "View"},
		{LOC.ID.GUI_SystemInformationGroupBox_AllRightsReserved, "All rights reserved."},
		{LOC.ID.GUI_SystemInformationGroupBox_ConnectionVersion, "Connection Version"},
		{LOC.ID.GUI_SystemInformationGroupBox_Copyright, "Copyright"},
		{LOC.ID.GUI_SystemInformationGroupBox_Database, "Database"},
		{LOC.ID.GUI_SystemInformationGroupBox_EndUserLicenseAgreement, "End User License Agreement"},
		{LOC.ID.GUI_SystemInformationGroupBox_ImportLogs, "Import Logs"},
		{LOC.ID.GUI_SystemInformationGroupBox_Privacy, "Privacy"},
		{LOC.ID.GUI_SystemInformationGroupBox_PrivacyPolicy, "Privacy Policy"},
		{LOC.ID.GUI_SystemInformationGroupBox_Server, "Server"},
		#endregion GUI_SystemInformation

		#region GUI_TemplateCollection
		{LOC.ID.GUI_ThisConfigurationCannotbeMovedHereAsItClashesWithExistingConfigurations, "This configuration cannot be moved here as it clashes with existing configurations"},
		{LOC.ID.GUI_ThisTypeCannotBeAddedBecauseItIsAlreadyDefinedInTheConfiguration, "This type cannot be added because it is already defined in the configuration"},
		#endregion

		#region GUI_TopMenu
		{LOC.ID.GUI_TopMenu_Administration_Administration, "Administration"},
		{LOC.ID.GUI_TopMenu_Administration_SectionDesignerButtonCaption, "Section Designer"},

		{LOC.ID.GUI_TopMenu_Apps, "Apps"},
		{LOC.ID.GUI_TopMenu_ImportExport_ImportExport, "Import/Export"},
		{LOC.ID.GUI_TopMenu_ImportExport_ImportData, "Import Data"},
		{LOC.ID.GUI_TopMenu_ImportExport_ImportRelatedSortOrders, "Import Related Sort Orders"},
		{LOC.ID.GUI_TopMenu_ImportExport_ImportLogs, "Import Logs"},
		{LOC.ID.GUI_TopMenu_ImportExport_ExportLogs, "Export Logs"},
		{LOC.ID.GUI_TopMenu_Tools_Tools, "Tools"},
		{LOC.ID.GUI_TopMenu_Tools_LogButtonCaption, "Log"},
		{LOC.ID.GUI_TopMenu_Tools_SchedulingButtonCaption, "Scheduling"},
		{LOC.ID.GUI_TopMenu_Tools_ExecuteActionsButtonCaption, "Execute Actions"},
		{LOC.ID.GUI_TopMenu_Tools_SystemInformationButtonCaption, "System Information"},
		{LOC.ID.GUI_TopMenu_Tools_HelpButtonCaption, "Help"},
		{LOC.ID.GUI_TopMenu_Tools_ReportsButtonCaption, "Reports"},
		{LOC.ID.GUI_TopMenu_Tools_ContextSensibleSelectablesButtonCaption, "Context-sensitive Selectables"},
		{LOC.ID.GUI_TopMenu_Tools_ContextSensibleSelectablesUnableToAccess, "Unable to access Context-sensitive Selectables"},
		{LOC.ID.GUI_TopMenu_Tools_ContextSensibleSelectablesUnableToAccessNoRights, "Unable to access Context-sensitive Selectables, since you do not have rights to manage Context-sensitive Selectables!"},
		#endregion

        #region GUI_TreeListWithCheckboxes
        { LOC.ID.GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Expand, "Expand all items"},
        { LOC.ID.GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Collapse, "Collapse all items"},
        { LOC.ID.GUI_TreeListWithCheckboxes_ToolbarButtonCaption_ToggleAll, "Toggle all items checkboxes"},
        { LOC.ID.GUI_TreeListWithCheckboxes_ToolbarButtonCaption_ToggleVisible, "Toggle visible items checkboxes"},
        { LOC.ID.GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Filter, "Filter"},
        { LOC.ID.GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Refresh, "Refresh"},
        #endregion

		#region GUI_TypeConfiguration
		{LOC.ID.GUI_TypeConfiguration_UnableToAddFeature, "Unable to add feature"},
		{LOC.ID.GUI_TypeConfiguration_YouCannotChooseMoreThanOneFeatureForTheCompactViewWithTheDataTypeImage, "You cannot select more than one feature for the 'Compact'-view with the data type image"},
		{LOC.ID.GUI_TypeConfiguration_YouCannotChooseMoreThanThreeFeatureForTheCompactView, "You cannot select more than three features for 'Compact'-view"},
		{LOC.ID.GUI_TypeConfiguration_YouCannotChooseMoreThanTwoFeatureForTheCompactView, "You cannot select more than two features for 'Compact'-view"},
		{LOC.ID.GUI_TheNodeAlreadyExistsInTheView, "The node already exists in the view"},
		#endregion

		#region GUI_TypesTree
		{LOC.ID.GUI_TypesTree_ImportFeatureDataMenuItem, "Import Feature Data..."},
		#endregion

		#region TaskDialog
		{LOC.ID.GUI_TaskDialog_New, "New"},
		#endregion

		#region ImageHandler
		{LOC.ID.ImageHandler_ImageGlueNotSupportedImageFormatLoadError, "Image format '{imageFormat}' cannot be {operationType} by '{libraryName}' library"},
		{LOC.ID.ImageHandler_ImageLoadOperationName, "loaded"},
		{LOC.ID.ImageHandler_ImageMagickImageFormatIsNotReadableError, "ImageMagick image format '{imageFormat}' is not readable."},
		{LOC.ID.ImageHandler_ImageMagickImageFormatIsNotWritableError, "ImageMagick image format '{imageFormat}' is not writable."},
		{LOC.ID.ImageHandler_ImageSaveOperationName, "saved"},
		{LOC.ID.ImageHandler_UnsuportedColorProfileError, "Unsuported color profile '{colorProfileName}'"},
		{LOC.ID.ImageHandler_UnsuportedColorSystemError, "{imageFormat} format does not support {colorSystemName} color system"},
		{LOC.ID.ImageHandler_UnsuportedFitError, "Resizing using '{fitName}' is not supported by {imageHandlerName} image handler"},
		{LOC.ID.ImageHandler_UnsuportedTiffCompression, "Compression of TIFF image using '{tiffCompressionType}' is not supported by {imageHandlerName} image library"},
		{LOC.ID.ImageHandler_UsnsuportedImageMagickImageFormatError, "Unsupported ImageMagick image format '{imageFormat}'"},
        {LOC.ID.ImageHandler_WatermarkLoadError, "Loading of watermark failed. Error: {errorMessage}"},
		#endregion

		#region InvalidImageFixer
		{LOC.ID.InvalidImageFixer_DidNotFindAnyImagesForProcessing, "Did not find any images for processing."},
		{LOC.ID.InvalidImageFixer_DidNotFindAnyImagesForFixing, "Did not find any images for fixing."},
		{LOC.ID.InvalidImageFixer_FailedWithErrorMsg, "Failed with error: {errorMessage}"},
		{LOC.ID.InvalidImageFixer_WasCancelled, "Was cancelled."},
		#endregion

		#region ItemTriggers
		{LOC.ID.ItemTriggers_Action, "Action"},
		{LOC.ID.ItemTriggers_ActionInput, "Action Input"},
		{LOC.ID.ItemTriggers_ActionsExecutionQueueId, "Actions Execution Queue Id"},
		{LOC.ID.ItemTriggers_AFeatureIsNotSpecified, "A faeture is not specified"},
		{LOC.ID.ItemTriggers_AGroupIsNotSpecified, "A Group is not specified"},
		{LOC.ID.ItemTriggers_ALanguageIsNotSpecified, "A Language is not specified"},
		{LOC.ID.ItemTriggers_AnActionIsNotSpecified, "An action is not specified"},
		{LOC.ID.ItemTriggers_AndLowerCase, "and"},
		{LOC.ID.ItemTriggers_AnItemIsNotSpecified, "An Item is not specified"},
		{LOC.ID.ItemTriggers_Anyone, "Anyone"},
		{LOC.ID.ItemTriggers_ApplyThisTriggerOn, "Apply this trigger on"},
		{LOC.ID.ItemTriggers_AreYouSureYouWantToDeleteTheSelectedEventTrigger, "Are you sure you want to delete the selected Event Trigger"},
		{LOC.ID.ItemTriggers_AtLeastOneActionMustBeAdded, "At least one Action must be added"},
		{LOC.ID.ItemTriggers_AtLeastOneTriggerMustBeAdded, "At least one Trigger must be added"},
		{LOC.ID.ItemTriggers_AValueForTheFromIsNotSpecified, "A value for the From is not specified"},
		{LOC.ID.ItemTriggers_AValueForTheToIsNotSpecified, "A value for the To is not specified"},
		{LOC.ID.ItemTriggers_AValueIsNotSpecified, "A value is not specified"},
		{LOC.ID.ItemTriggers_BaseFeature, "Base Feature"},
		{LOC.ID.ItemTriggers_BaseFeatureMustBeSupplied, "Base Feature must be supplied"},
		{LOC.ID.ItemTriggers_Cancel, "Cancel"},
		{LOC.ID.ItemTriggers_ClickAnUnderlinedValueToEdit, "Click an underlined value to edit"},
		{LOC.ID.ItemTriggers_ConfirmDeletion, "Confirm deletion"},
		{LOC.ID.ItemTriggers_CreatedDate, "Created Date"},
		{LOC.ID.ItemTriggers_CreateItemTrigger, "Create Item Trigger"},
		{LOC.ID.ItemTriggers_Date, "Date"},
		{LOC.ID.ItemTriggers_DateFeature, "Date feature"},
		{LOC.ID.ItemTriggers_Days, "Days"},
		{LOC.ID.ItemTriggers_Delete, "Delete"},
		{LOC.ID.ItemTriggers_DeleteValueInFeatureInLanguage, "Delete value in {Feature} {InLanguage}"},
		{LOC.ID.ItemTriggers_DeleteValueInSpecificFeature, "Delete value in specific feature"},
		{LOC.ID.ItemTriggers_Description, "Description"},
		{LOC.ID.ItemTriggers_Details, "Details"},
		{LOC.ID.ItemTriggers_Disable, "Disable"},
		{LOC.ID.ItemTriggers_Edit, "Edit"},
		{LOC.ID.ItemTriggers_EditItemTrigger, "Edit Item Trigger"},
		{LOC.ID.ItemTriggers_Enable, "Enable"},
		{LOC.ID.ItemTriggers_Enabled, "Enabled"},
		{LOC.ID.ItemTriggers_EnterValue, "Enter value"},
		{LOC.ID.ItemTriggers_Execute, "Execute {Action}"},
		{LOC.ID.ItemTriggers_ExecuteAction, "Execute Action"},
		{LOC.ID.ItemTriggers_ExecutionStarted, "Execution Started"},
		{LOC.ID.ItemTriggers_ExecutionStatus, "Execution Status"},
		{LOC.ID.ItemTriggers_FeatureLowerCase, "feature"},
		{LOC.ID.ItemTriggers_Feature, "Feature"},
		{LOC.ID.ItemTriggers_FeatureIsMissing, "Feature is missing"},
		{LOC.ID.ItemTriggers_FilterFrom, "Filter From"},
		{LOC.ID.ItemTriggers_FilterTo, "Filter To"},
		{LOC.ID.ItemTriggers_General, "General" },
		{LOC.ID.ItemTriggers_GroupLowerCase, "group"},
		{LOC.ID.ItemTriggers_Id, "Id"},
		{LOC.ID.ItemTriggers_IfAnyValueInSpecificFeature, "If any value in specific feature"},
		{LOC.ID.ItemTriggers_IfNoValueInSpecificFeature, "If no value in specific feature"},
		{LOC.ID.ItemTriggers_IfAnyValueInFeature, "If any value in {Feature} {InLanguage}"},
		{LOC.ID.ItemTriggers_IfNoValueInFeature, "If no value in {Feature} {InLanguage}"},
		{LOC.ID.ItemTriggers_IfNotSpecificValueInSpecificFeature, "If not specific value in specific feature"},
		{LOC.ID.ItemTriggers_IfValueInFeatureInLanguageIsGreaterThanValue, "If value in {Feature} {InLanguage}is greater than {Value}"},
		{LOC.ID.ItemTriggers_IfValueInFeatureInLanguageIsLessThanValue, "If value in {Feature} {InLanguage}is less than {Value}"},
		{LOC.ID.ItemTriggers_IfValueInFeatureInLanguageIsNotValue, "If value in {Feature} {InLanguage}is not {Value}"},
		{LOC.ID.ItemTriggers_IfValueInFeatureInLanguageIsValue, "If value in {Feature} {LanguageTextFormat}is {Value}"},
		{LOC.ID.ItemTriggers_IfSpecificValueInSpecificFeature, "If specific value in specific feature"},
		{LOC.ID.ItemTriggers_IfValueInSpecificFeatureIsGreaterThanSpecificNumber, "If value in specific feature is greater than specific number"},
		{LOC.ID.ItemTriggers_IfValueInSpecificFeatureIsLessThanSpecificNumber, "If value in specific feature is less than specific number"},
		{LOC.ID.ItemTriggers_InLowerCase, "in {Language}"},
		{LOC.ID.ItemTriggers_InstanceId, "Instance Id"},
		{LOC.ID.ItemTriggers_ItemTrigger, "Item Trigger"},
		{LOC.ID.ItemTriggers_ItemTriggerElements, "Item Trigger Elements"},
		{LOC.ID.ItemTriggers_ItemTriggers, "Item Triggers"},
		{LOC.ID.ItemTriggers_ItemTriggersIsDisabled, "Item Triggers is disabled"},
		{LOC.ID.ItemTriggers_ItemTriggersIsEnabled, "Item Triggers is enabled"},
		{LOC.ID.ItemTriggers_ItemTriggersLog, "Item Triggers Log"},
		{LOC.ID.ItemTriggers_Language, "Language"},
		{LOC.ID.ItemTriggers_LanguageIsNotSpecified, "A Language is not specified"},
		{LOC.ID.ItemTriggers_Log, "Log"},
		{LOC.ID.ItemTriggers_LogLevel, "Log Level"},
		{LOC.ID.ItemTriggers_LogMessageKind, "Log Message Kind"},
		{LOC.ID.ItemTriggers_LogSource, "Log Source"},
		{LOC.ID.ItemTriggers_Message, "Message"},
		{LOC.ID.ItemTriggers_ModifiedBy, "Modified by"},
		{LOC.ID.ItemTriggers_ModifiedDate, "Modified date"},
		{LOC.ID.ItemTriggers_MoveDown, "Move down"},
		{LOC.ID.ItemTriggers_MoveUp, "Move up"},
		{LOC.ID.ItemTriggers_Name, "Name"},
		{LOC.ID.ItemTriggers_NameMustBeSupplied, "Name must be supplied"},
		{LOC.ID.ItemTriggers_New, "New"},
		{LOC.ID.ItemTriggers_NoId, "No Id"},
		{LOC.ID.ItemTriggers_NumberLowerCase, "number"},
		{LOC.ID.ItemTriggers_Ok, "Ok"},
		{LOC.ID.ItemTriggers_OrLowerCase, "or"},
		{LOC.ID.ItemTriggers_PlusMinusdays, "+- days"},
		{LOC.ID.ItemTriggers_Priority, "Priority"},
		{LOC.ID.ItemTriggers_Refresh, "Refresh"},
		{LOC.ID.ItemTriggers_SecurityGroup, "Security Group"},
		{LOC.ID.ItemTriggers_SelectAFeatureBeforeSelectingAValue, "Select a feature before selecting a value"},
		{LOC.ID.ItemTriggers_Source, "Source"},
		{LOC.ID.ItemTriggers_Step1SelectBaseFeature, "Step 1: Select Base Feature"},
		{LOC.ID.ItemTriggers_Step2AddTriggers, "Step 2: Add Triggers"},
		{LOC.ID.ItemTriggers_Step3AddConditionsOptional, "Step 3: Add Conditions (Optional)"},
		{LOC.ID.ItemTriggers_Step4AddActivities, "Step 4: Add Activities"},
		{LOC.ID.ItemTriggers_TheDatatypeFeatureDataTypeIsNotSupported, "The datatype {featureDataType} is not supported"},
		{LOC.ID.ItemTriggers_TheItemTriggersIsDisabledGoToSettingsToEnableItemTriggers, "The Item Triggers is disabled. Go to Settings to enable Item Triggers"},
		{LOC.ID.ItemTriggers_Time, "Time"},
		{LOC.ID.ItemTriggers_Timestamp, "Timestamp"},
		{LOC.ID.ItemTriggers_TopViewGroup, "Top View Group"},
		{LOC.ID.ItemTriggers_UnknownItemTriggerStatus, "Unknown Item Trigger status"},
		{LOC.ID.ItemTriggers_Unnamed, "Unnamed"},
		{LOC.ID.ItemTriggers_UpdateValueInDateFeatureToDaysFromNow, "Update value in Date feature to +/- days from now"},
		{LOC.ID.ItemTriggers_UpdateValueInFeatureInLanguageToValue, "Update value in {Feature} {InLanguage}to {Value}"},
		{LOC.ID.ItemTriggers_UpdateValueInFeatureInLanguageToValueDaysFromNow, "Update value in {Feature} {InLanguage}to {value} days from now"},
		{LOC.ID.ItemTriggers_UpdateValueInSpecificFeature, "Update value in specific feature"},
		{LOC.ID.ItemTriggers_ValidationError, "Validation Error"},
		{LOC.ID.ItemTriggers_ValueLowerCase, "value"},
		{LOC.ID.ItemTriggers_ViewGroup, "View Group"},
		{LOC.ID.ItemTriggers_WhenItemIsCreated, "When item is created"},
		{LOC.ID.ItemTriggers_WhenItemIsCreatedByUser, "When item is created, by {User}"},
		{LOC.ID.ItemTriggers_WhenItemIsDeleted, "When item is deleted"},
		{LOC.ID.ItemTriggers_WhenItemIsDeletedByUser, "When item is deleted, by {User}"},
		{LOC.ID.ItemTriggers_WhenValueIsAddedInFeatureInLanguage, "When value is added in {Feature} {InLanguage}, by {User}"},
		{LOC.ID.ItemTriggers_WhenValueIsAddedInSpecificFeature, "When value is added in specific feature"},
		{LOC.ID.ItemTriggers_WhenValueIsDeletedInFeatureInLanguage, "When value is deleted in {Feature} {InLanguage}, by {User}"},
		{LOC.ID.ItemTriggers_WhenValueIsDeletedInSpecificFeature, "When value is deleted in specific feature"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInAnyFeature, "When value is updated in any feature"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInAnyFeatureByUser, "When value is updated in any feature, by {User}"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInAnyFeatureInInformationGroup, "When value is updated in any feature in information group"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInFeatureInLanguage, "When value is updated in {Feature} {InLanguage}, by {User}"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInFeatureInLanguageFromValue, "When value is updated in {Feature} {InLanguage}from {FromValue}, by {User}"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInFeatureInLanguageFromValueToValue, "When value is updated in {Feature} {InLanguage}from {FromValue} to {ToValue}, by {User}"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInFeatureInLanguageToValue, "When value is updated in {Feature} {InLanguage}to {ToValue}, by {User}"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInSpecificFeature, "When value is updated in specific feature"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInSpecificFeatureFromValue, "When value is updated in specific feature (from value)"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInSpecificFeatureFromToValues, "When value is updated in specific feature (from & to values)"},
		{LOC.ID.ItemTriggers_WhenValueIsUpdatedInSpecificFeatureToValue, "When value is updated in specific feature (to value)"},
		{LOC.ID.ItemWithNoValueText, "(No value)"},
		#endregion

		#region MultiFactorAuthentication
		{LOC.ID.MultiFactorAuthentication_EnterTheSignInCodeToContinue, "Enter the Sign in code to continue"},
		{LOC.ID.MultiFactorAuthentication_Login, "Login"},
		{LOC.ID.MultiFactorAuthentication_RenraroMultiFactorAuthenticationEmail, "Renraro multi factor authentication Email"},
		{LOC.ID.MultiFactorAuthentication_SignInBackupCodeIsGenerated, "Sign in backup code is generated."},
		{LOC.ID.MultiFactorAuthentication_SignInCode, "Sign in code"},
		{LOC.ID.MultiFactorAuthentication_SignInCodeEmailBody, "Hello\r\n\r\nYou recently tried to log on Renraro. In order to complete your login, please use this Sign In Code {SignInCode} to login.\r\nIf this wasn't you, please change your password.\r\n\r\nBest regards\r\nRenraro"},
		{LOC.ID.MultiFactorAuthentication_TestEmailHasBeenSent, "Test Email has been sent"},
		{LOC.ID.MultiFactorAuthentication_TestEmailHasBeenSentToYourEmailUserEmailSuccessfully, "Test Email has been sent to your Email user {Email} successfully"},
		{LOC.ID.MultiFactorAuthentication_TestEmailHasNotBeenSent, "Test Email has not been sent"},
		{LOC.ID.MultiFactorAuthentication_TestEmailHasNotBeenSentToYourUserEmailEmail, "Test Email has not been sent to your user Email {Email}"},
		{LOC.ID.MultiFactorAuthentication_TheMaximumNumberOfAttemptsHasBeenReached, "The maximum number of attempts has been reached. Login again and try the new Sign in code from a new email."},
		{LOC.ID.MultiFactorAuthentication_TheNewSignInBackupCodeIsGeneratedStoreTheCodesASafePlace, "The new sign in backup code is generated. Store the codes a safe place"},
		{LOC.ID.MultiFactorAuthentication_TheSignInCodeIsExpired, "The Sign in code is expired. Login again and try the new Sign in code from a new email."},
		{LOC.ID.MultiFactorAuthentication_TheSignInCodeIsNotCorrect, "The Sign in code is not correct. Please check the numbers and try again."},
		{LOC.ID.MultiFactorAuthentication_TheSignInCodeIsNotValidAnymore, "The Sign in code is not valid anymore. Login again and try the new Sign in code from a new email."},
		{LOC.ID.MultiFactorAuthentication_YourUserHasNoEmailAddAnEmailToYourUserUnderUserSettings, "Your user has no email. Add an email to your user under User Settings."},
		{LOC.ID.MultiFactorAuthentication_TheUserHasNoEmail, "The user has no Email"},
		{LOC.ID.MultiFactorAuthentication_ThisIsATestMail, "Hello.\r\nCongratulations. This is a test Email and it looks like your email configuration is correct.\r\n\r\nBest regards\r\nRenraro"},
		{LOC.ID.MultiFactorAuthentication_YourMultiFactorSignInCode, "Your multi factor sign in code"},
		#endregion

		#region PGridSelectors
		{LOC.ID.PGridSelectors_GridOptionsHeaderPanel_Selected, "Selected"},
		{LOC.ID.PGridSelectors_GridOptionsHeaderPanel_Available, "Available"},
		#endregion

		#region RemoteConnections
		{LOC.ID.RemoteConnections_Title, "Remote Connections"},
		{LOC.ID.RemoteConnections_DeleteRemoteConnectionMsgTitle, "Delete Remote Connection"},
		{LOC.ID.RemoteConnections_DeleteRemoteConnectionMsg, "Are you sure you want to delete '{remoteConnectionName}'?"},
		{LOC.ID.RemoteConnections_ContextMenu_Add, "Add"},
		{LOC.ID.RemoteConnections_ContextMenu_Edit, "Edit..."},
		{LOC.ID.RemoteConnections_ContextMenu_Delete, "Delete"},
		#endregion

		#region RemoteConnectionSetup
		{LOC.ID.RemoteConnectionSetup_Title, "Remote Connection Setup"},
		{LOC.ID.RemoteConnectionSetup_SaveButton, "Save"},
		{LOC.ID.RemoteConnectionSetup_Name, "Name"},
		{LOC.ID.RemoteConnectionSetup_ConnectionInfo, "Connection Info"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_DbConnection, "DB connection"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Db_Odbc, "ODBC"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Db_OleDbWithUserCredentials, "OLE DB with user credentials"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Db_OleDbWithIntegratedSecurity, "OLE DB with integrated security"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_OdataConnection, "OData connection"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Odata_NoAuth, "Without authentication"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Odata_BasicAuth, "With Basic authentication"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Odata_BearerTokenAuth, "With Bearer token authentication"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Odata_OauthImplicit, "With OAuth authentication with client credentials"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Odata_OauthWithAuthCode, "With OAuth authentication with client secret"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Odata_WinAuthForLocalMachine, "With Windows authentication for local machine"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_Odata_WinAuthForLocalNetwork, "With Windows authentication for local network"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_WebServiceConnection_WebServiceConnection, "Web Service connection"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_WebServiceConnection_Url, "URL"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_SmtpConnection_SmtpConnection, "SMTP connection"},
		{LOC.ID.RemoteConnectionSetup_ContextMenu_SmtpConnection_Smtp, "SMTP"},
		{LOC.ID.RemoteConnectionSetup_Validation_InvalidConnectionMsg, "The remote connection is not valid. Error:\r\n\r\n{validationError}"},
		{LOC.ID.RemoteConnectionSetup_Validation_SavingFailedWindowTitle, "Saving failed"},
		{LOC.ID.RemoteConnectionSetup_Validation_RemoteConnectionNameIsTooLongError, "Remote connection name is too long. Max lenght is {maxRemoteConnectionNameLength}."},
		{LOC.ID.RemoteConnectionSetup_Validation_RemoteConnectionNameIsEmptyError, "Remote connection name was not defined"},
		{LOC.ID.RemoteConnectionSetup_Validation_RemoteConnectionNameAlreadyExistError, "Remote connection name '{remoteConnectionName}' already exist."},
		{LOC.ID.RemoteConnectionSetup_Validation_ConnectionStringTooLongMsg, "Remote connection string is too long. Max lenght is {maxRemoteConnectionLength}."},
		{LOC.ID.Remotes_ErrorUpdatingRemote, "Error updating the Remote"},
		{LOC.ID.Remotes_ErrorInsertingRemoteToDb, "Error inserting Remote into Database"},
		#endregion

		#region RemoteQueries
		{LOC.ID.RemoteQueries_Title, "Remote Queries"},
		{LOC.ID.RemoteQueries_DeleteRemoteQueryMsg, "Are you sure you want to delete '{remoteQueryName}'?"},
		{LOC.ID.RemoteQueries_DeleteRemoteQueryMsgTitle, "Delete Remote Query"},
		{LOC.ID.RemoteQueries_ContextMenu_Add, "Add"},
		{LOC.ID.RemoteQueries_ContextMenu_Edit, "Edit..."},
		{LOC.ID.RemoteQueries_ContextMenu_Delete, "Delete"},
		#endregion

		#region RemoteQuerySetup
		{LOC.ID.RemoteQuerySetup_Title, "Remote Query Setup"},
		{LOC.ID.RemoteQuerySetup_SaveButton, "Save"},
		{LOC.ID.RemoteQuerySetup_TestButton, "Test"},
		{LOC.ID.RemoteQuerySetup_RemoteConnectionNewButton, "New"},
		{LOC.ID.RemoteQuerySetup_RemoteConnectionEditButton, "Edit"},
		{LOC.ID.RemoteQuerySetup_ExecutingQuery, "Executing query..."},
		{LOC.ID.RemoteQuerySetup_Validation_SyncRemoteNotSupportedError, "Sync remote is not supported. Use Actions instead."},
		{LOC.ID.RemoteQuerySetup_Validation_RemoteQuerySetupXmlIsNotValid, "Remote query Setup XML is not valid! Error:\r\n\r\n{errorMessage}"},
		{LOC.ID.RemoteQuerySetup_Validation_RemoteQuerySetupXmlTypeIsNotValid, "The parameter '{remoteQueryTypeParameterLabel}' value '{selectedRemoteTypeInGui}' does not match the Setup XML Type attribute value '{remoteTypeInSetupXml}'"},
		{LOC.ID.RemoteQuerySetup_Validation_RemoteQueryNameIsEmptyError, "Remote query name was not defined"},
		{LOC.ID.RemoteQuerySetup_Validation_RemoteQueryNameIsTooLongError, "Remote query name is too long. Max lenght is {maxQueryNameLength}."},
		{LOC.ID.RemoteQuerySetup_Validation_SavingFailedWindowTitle, "Saving failed"},
		{LOC.ID.RemoteQuerySetup_Validation_RemoteQueryConnectionErrorMsg, "Invalid remote query connection. Error:\r\n\r\n{remoteQueryConnectionError}"},
		{LOC.ID.RemoteQuerySetup_Validation_RemoteConnectionIsNotsupportedErrorMsg, "Remote query connection has unsupported origin '{remoteQueryConnectionOrigin}'."},
		{LOC.ID.RemoteQuerySetup_Validation_WebServiceRemoteQuerySetupXmlIsEmptyErrorMsg, "Remote connection origin is '{remoteConnectionOrigin}' which require non empty remote query Setup XML content."},
		{LOC.ID.RemoteQuerySetup_Validation_RemoteQueryDoesNotHaveConnectionErrorMsg, "Remote query does not have connection."},
		{LOC.ID.RemoteQuerySetup_Validation_RemoteConnectionIsNotsupportedByRemoteQuerySetupErrorMsg, "Remote connection has '{remoteConnectionOrigin}' origin which is not supported by {remoteQuerySetupWindowTitle}. Supported connection types: {listOfSupportedConnectionOrigins}."},

		{LOC.ID.RemoteQuerySetup_RemoteQueryName, "Name"},
		{LOC.ID.RemoteQuerySetup_RemoteConnection, "Remote Connection"},
		{LOC.ID.RemoteQuerySetup_RemoteQueryType, "Remote Query Type"},
		{LOC.ID.RemoteQuerySetup_SelectStatement, "Select Statement"},
		{LOC.ID.RemoteQuerySetup_Insert, "Insert"},
		{LOC.ID.RemoteQuerySetup_SetupXml, "Setup XML"},
		{LOC.ID.RemoteQuerySetup_ReturnedRows, "Returned Rows"},
		{LOC.ID.RemoteQuerySetup_Message, "Message"},
		#endregion

		#region Report SuperQueryExport
		{LOC.ID.Report_SuperQueryExport_InvalidExportFormatMessage, "The format type is not supported! The supported format types are: Pdf, Html, Mht, Rtf, Xls, Xlsx, Csv, Text, Word, Jpeg, Jpg, Png, Icon, Gif, Tiff, Emf, Wmf, Bmp, Exif."},
		#endregion

		#region UniqueValue
		{LOC.ID.UniqueValue_AndMoreNoOfItems, "and {moreNoOfItems} more"},
		{LOC.ID.UniqueValue_CheckingForDuplicateValues, "Checking for duplicate values."},
		{LOC.ID.UniqueValue_EnablingUniqueValues, "Enabling Unique Values"},
		{LOC.ID.UniqueValue_FeatureCanNotEnableDefaultValue, "Feature can not enable Default Value"},
		{LOC.ID.UniqueValue_MoreThanOneRowIsUpdatedWithTheSameUniqueValue, "More than one row is updated with the same unique value."},
		{LOC.ID.UniqueValue_MoreThanOneBaseFeatureIsUpdatedWithTheSameUniqueValue, "More than one base feature is updated with the same unique value."},
		{LOC.ID.UniqueValue_TheFeatureHasUniquinesAndCanNotBeUpdatedViaMulti, "The Feature {FeatureName} has uniqueness and can not be updated via multi-selected rows."},
		{LOC.ID.UniqueValue_TheFeatureValueValueIsNotUniqueAndAllreadyUsedAtItemBaseValue, "The {FeatureName} value {value} is not unique and already used at item: {BaseValue}."},
		{LOC.ID.UniqueValue_TheFollowingConfigurationCanNotHaveCopyMarkedAtTheFeatureConfigurations, "-The following configuration can not have Copy marked at the feature: {Configurations}."},
		{LOC.ID.UniqueValue_TheFollowingConfigurationCanNotHaveDefaultValueAtTheFeatureConfigurations, "-The following configuration can not have Default Value at the feature: {Configurations}."},
		{LOC.ID.UniqueValue_TheFollowingItemsMustHaveUniqueValuesItems, "-The following Items must have unique values: {Items}"},
		{LOC.ID.UniqueValue_TheValueValueIsNotUniqueAndAllreadyUsedAtItemBaseValueDoYouWantToRestoreTheOriginalValue, "The value {value} is not unique and already used at item: {BaseValue}. Do you want to restore the original value?"},
		{LOC.ID.UniqueValue_ToEnableUniqueValues, "To enable Unique Values:"},
		{LOC.ID.UniqueValue_UniqueValues, "Unique Values"},
		{LOC.ID.UniqueValue_ValueMustBeUnique, "Value must be unique"},
		#endregion

		#region Read Only
		{LOC.ID.Readonly_Readonly, "Read Only"},
		#endregion

		#region Selectable
		{LOC.ID.Selectable_Selectable, "Selectable"},
		#endregion

		#region Multiple
		{LOC.ID.Multiple_Multiple, "Allow Multiple"},
		#endregion

		#region Scheduler
		{LOC.ID.Scheduler_CommandTimeoutMustBeSpecified, "The command time out must be specified."},
		{LOC.ID.Scheduler_CommandTimeoutPerIndexHandled, "Command Timeout (per index handled)"},
		{LOC.ID.Scheduler_CommandTimeoutPerIndexUpdated, "Command Timeout (per index updated)"},
		{LOC.ID.Scheduler_Days, "days"},
		{LOC.ID.Scheduler_DeleteLogEntriesOlderThan, "Delete log entries older than"},
		{LOC.ID.Scheduler_DeleteOldLogEntries, "Delete old log entries"},
		{LOC.ID.Scheduler_FragmentaionForReorganizeIsHigherThanThatForRebuild, "The fragmentation percentage for REORGANIZE may not be greater than that for REBUILD."},
		{LOC.ID.Scheduler_HowManyDaysOldALogEntryShouldBeInOrderToBeDeleted, "How many days old a log entry should be in order to be deleted must be specified."},
		{LOC.ID.Scheduler_LeastPageCountMustBeSpecified, "The least page count before REORGANIZE/REBUILD must be specified."},
		{LOC.ID.Scheduler_LeastPageCountToRebuildOrReorganize, "Least page count in INDEX in order to REBUILD/REORGANIZE"},
		{LOC.ID.Scheduler_Pages, "Pages"},
		{LOC.ID.Scheduler_RebuildDatabaseIndices, "Rebuild Database Indices"},
		{LOC.ID.Scheduler_RebuildFragmentationPercentageNeedsToBeSpecified, "The fragmentation percentage needed to do a REBUILD needs to be specified."},
		{LOC.ID.Scheduler_RebuildIndexWhenFragmentationIsAbove, "REBUILD index when fragmentation is above "},
		{LOC.ID.Scheduler_ReorganizeFragmentationPercentageNeedsToBeSpecified, "The fragmentation percentage needed to do a REORGANIZE needs to be specified."},
		{LOC.ID.Scheduler_ReorganizeIndexWhenFragmentationIsAbove, "REORGANIZE index when fragmentation is above "},
		{LOC.ID.Scheduler_SamplePercentageMustBeSpecified, "The sample percentage must be specified."},
		{LOC.ID.Scheduler_SecondsAbbreviated, "secs"},
		{LOC.ID.Scheduler_ShowSystemTasks, "Show System Tasks"},
		{LOC.ID.Scheduler_UpdateDatabaseStatistics, "Update Database Statistics"},
		{LOC.ID.Scheduler_UpdateStatisticsWithRowSamplePercentage, "UPDATE STATISTICS with row sample percentage"},
		{LOC.ID.Scheduler_UpdateWidget, "Update widget"},
		{LOC.ID.Scheduler_SyncInactiveActiveDirectoryUsers, "Synchronize inactive Active Directory users"},
		{LOC.ID.Scheduler_WhenUsingUpdateWidgetAWidgetMustBeSelected, "When using Update widget a widget must be selected"},
		{LOC.ID.Scheduler_WidgetToUpdate, "Widget to update"},
		{LOC.ID.Scheduler_YouNeedToBeAnAdministratorToEditThisTask, "You need to be an Administrator to edit this task!"},
		
		#endregion

		#region SES
		{LOC.ID.SesInfo_NoLicenseToRunSystem, "You do not have a license to run this system.\r\n\r\nPlease contact your supplier to buy one or contact\r\n\r\nyour system administrator."},
		{LOC.ID.SesInfo_YouAreTryingToLoadAnOutdatedLicense, "You are trying to load an outdated license. Please load a new license to continue using Renraro."},
		{LOC.ID.SesInfo_LicenseExpired, "Your License to use this system has expired! Please contact your system admin or supplier to renew your license."},
		#endregion

		#region UserValidation
		{LOC.ID.UserValidation_WindowsDomainUserAccountDoesNotHavePasswordErrorMsg, "User account set up with Windows Domain User does not have a password."},
		{LOC.ID.UserValidation_WindowsDomainUserAccountMustHaveAPasswordMsg, "User account set up with Windows Domain User must have a password."},
		{LOC.ID.UserValidation_InvalidUserId, "User ID '{userId}' is not valid. A User ID may not be empty and may only consists of letters, digits, underbars and dashes."},
		{LOC.ID.UserValidation_InvalidPasswordErrorMsg, "Password is not valid.\r\n\r\nError: {loginErrorMsg}!"},
		{LOC.ID.UserValidation_UserNotFoundErrorMsg, "User was not found.\r\n\r\nError: {loginErrorMsg}!"},
		{LOC.ID.UserValidation_UserNotMemberOfLanguageGroup, "User is not member of any Renraro language group in your Active Directory"},
		{LOC.ID.UserValidation_InvalidPasswordMsg, "Invalid password"},
		{LOC.ID.UserValidation_WindowsDomainUserDuplicateErrorMsg, "Windows Domain User '{domainUser}' is already in use."},
		{LOC.ID.UserValidation_UserPasswordWasNotCorrect, "The old password was not correct."},
		{LOC.ID.UserValidation_PasswordWasNotConfirmedMsg, "The new password was not correctly confirmed!\r\n\r\nPlease ensure that the new password and confirmation match exactly."},
		#endregion

		#region Users

		{LOC.ID.Users_MultipleUsersWithSameEmail, "A user with email '{email}' already exist in Renraro.\r\n\r\nPlease Contact your System Administrator"},
		{LOC.ID.Users_NoUserFound, "No user found"},
		{LOC.ID.Users_FoundMoreThanOneUser, "Found more than one user"},
		#endregion

		#region Supplier Portal
		{LOC.ID.SupplierPortal_Abbreviation, "Abbreviation"},
		{LOC.ID.SupplierPortal_MenuNew, "New"},
		{LOC.ID.SupplierPortal_MenuEdit, "Edit"},
		{LOC.ID.SupplierPortal_MenuDelete, "Delete"},
		{LOC.ID.SupplierPortal_Refresh, "Refresh"},
		{LOC.ID.SupplierPortal_Organization, "Organization"},
		{LOC.ID.SupplierPortal_PortalUser, "Portal user"},
		{LOC.ID.SupplierPortal_Active, "Active"},
		{LOC.ID.SupplierPortal_Inactive, "Inactive"},
		{LOC.ID.SupplierPortal_All, "All"},
		{LOC.ID.SupplierPortal_PortalUsersAndOrganizations, "Portal Users and Organizations"},
		{LOC.ID.SupplierPortal_Organizations, "Organizations"},
		{LOC.ID.SupplierPortal_PortalUsers, "Users"},
		{LOC.ID.SupplierPortal_Name, "Name"},
		{LOC.ID.SupplierPortal_Email, "Email"},
		{LOC.ID.SupplierPortal_OrganizationId, "Id"},
		{LOC.ID.SupplierPortal_NoOrganizationId, "<No ID>"},
		{LOC.ID.SupplierPortal_EditOrganization, "Edit organization"},
		{LOC.ID.SupplierPortal_General, "General"},
		{LOC.ID.SupplierPortal_Roles, "Roles"},
		{LOC.ID.SupplierPortal_AreYouSureYouWantToDeleteOrganization, "Are you sure you want to delete the organization {organizationName} ({organizationAbbreviation})?"},
		{LOC.ID.SupplierPortal_OrganizationHasXUsersWichWillBeDeletedAsWell, "The organization has {userCount} user(s), which will be deleted as well."},
		{LOC.ID.SupplierPortal_AreYouSureYouWantToDeleteOrganizationUser, "Are you sure you want to delete user {userName} ({userSystemId})?"},
		{LOC.ID.SupplierPortal_SupplierPortal, "Supplier Portal"},
		{LOC.ID.SupplierPortal_AssetPortal, "Asset Portal"},
		{LOC.ID.SupplierPortal_InvalidOrganizationAbbreviation, "Abbreviation '{organizationAbbreviation}' is not valid. An abbreviation may not be empty and may only consists of english letters, digits, underbars and dashes."},
		{LOC.ID.SupplierPortal_OrganizationAbbreviationIsAlreadyInUse, "The abbreviation '{abbreviation}' is already in use by the organization named '{nameOfOtherOrganization}'. Please use another abbreviation for this organization."},
		{LOC.ID.SupplierPortal_OrganizationNameMayNotBeEmpty, "The name of the organization must be filled out"},
		{LOC.ID.SupplierPortal_HasAccessToSupplierPortal, "Has access to Supplier Portal"},
		{LOC.ID.SupplierPortal_CanCreateNewProducts, "Can create new products"},
		{LOC.ID.SupplierPortal_AutoApproveSubmittedItems, "Auto approve submitted items"},
		{LOC.ID.SupplierPortal_AutoApproveUpdatedValues, "Auto approve updated values"},
		{LOC.ID.SupplierPortal_Languages, "Languages"},
		{LOC.ID.SupplierPortal_Categories, "Categories"},
		{LOC.ID.SupplierPortal_SelectLanguagesForSupplier, "Select languages for supplier"},
		{LOC.ID.SupplierPortal_SelectCategoriesForSupplier, "Select categories for supplier"},
		{LOC.ID.SupplierPortal_EditWithDots, "Edit..."},
		{LOC.ID.SupplierPortal_PleaseConfirm, "Please confirm"},
		{LOC.ID.SupplierPortal_ConfirmSwitchOfCategoryId, "Switching categorizer feature from '{fromCategorizerName}' to '{toCategorizerName}' will remove the currently selected categories for all suppliers (there are currently {count})\r\n\r\nDo you want to continue?"},
		{LOC.ID.SupplierPortal_ConfirmRemovingCategoryFeature, "Dropping categorizer feature will remove the currently selected categories for all suppliers (there are currently {count})\r\n\r\nDo you want to continue?"},
		{LOC.ID.SupplierPortal_CannotDeleteFeatureSinceInUserOnSupplierPortal, "Cannot delete feature '{featureName}' since it is on use in the Supplier Portal."},
		{LOC.ID.SupplierPortal_UserID, "User ID" },
		{LOC.ID.SupplierPortal_OrganizationAbbreviation, "Organization Abbreviation" },
		{LOC.ID.SupplierPortal_OrganizationName, "Organization Name" },
		{LOC.ID.SupplierPortal_UserSystemId, "User System ID" },
		{LOC.ID.SupplierPortal_SendUserAnActivationEmailOnClose, "Send user an Activation email on close" },
		{LOC.ID.SupplierPortal_SendUserAResetPasswordEMailOnClose, "Send user a \"Reset Password\"-email on close" },
		{LOC.ID.SupplierPortal_EditOrganizationUser, "Edit Organization User" },
		{LOC.ID.SupplierPortal_UserIdIsNotValid, "User ID {userId} is not valid. A User Id may not be empty and may only consists of english letters, digits, underbars and dashes." },
		{LOC.ID.SupplierPortal_UserIdIsNotUnique, "User ID {userId} is not unique within the chosen organization. The other user having the same User ID is {nameOfOtherUser} (id {idOfOtherUse})." },
		{LOC.ID.SupplierPortal_UserNameMustBeFilledOut, "Name of user must be filled out." },
		{LOC.ID.SupplierPortal_AUserMustBeInAnOrganization, "A user must be in an organization." },
		{LOC.ID.SupplierPortal_SelectedOrganizationDoesNotExist, "The selected organization does no longer exist." },
		{LOC.ID.SupplierPortal_EmailAddressIsInvalid, "The supplied email-address {email} is not valid." },
		{LOC.ID.SupplierPortal_EmailAddressIsAlreadyInUseByAnotherUser, "The supplied email-address '{email}' is already in use by another user." },
		{LOC.ID.SupplierPortal_TheOtherUsesIsNamed, "The other user is {userName} ({userSystemId})." },
		{LOC.ID.SupplierPortal_CanEditDataInGrid, "Can edit data in grid" },
		{LOC.ID.SupplierPortal_CanImportData, "Can import data" },
		{LOC.ID.SupplierPortal_CanExportData, "Can export data" },
		{LOC.ID.SupplierPortal_CanCreateNewUsers, "Can create new users" },
		{LOC.ID.SupplierPortal_SendWelcomeMessage, "Send welcome message" },
		{LOC.ID.SupplierPortal_SendWelcomeMessageToUserFromOrganization, "Send welcome message to {userName} from {organizationName} ({userSystemId})" },
		{LOC.ID.SupplierPortal_SendResetPassword, "Send reset password" },
		{LOC.ID.SupplierPortal_SendResetPasswordRequestedByUserInOrganization, "Send \"Reset Password\"-email to {userName} from {organizationName} ({userSystemId})" },
		#endregion
	};
    #region Static LOC
    /// <summary>
    /// Starts as null; nothing in this part assigns it, so code reading it must handle the null
    /// case.
    /// </summary>
    private static System.Globalization.CultureInfo threadCulture = null;
    /// <summary>
    /// Per-language translation cache keyed by a language string and then by LOC.ID. It starts
    /// empty; nothing in this part fills it.
    /// </summary>
    private static Dictionary<string, Dictionary<LOC.ID, translationData>> localizedLanguageDic = new Dictionary<string, Dictionary<ID, translationData>>();
    /// <summary>
    /// Shared lock object for reads and writes of translation data. It is public so that code
    /// outside this class can take the same lock, and all such code must lock this instance for the
    /// guarding to hold.
    /// </summary>
    public static object lockObj_TransDataReadWrite = new object();

    /// <summary>
    /// Filled in the static constructor in a fixed order with English first; the list is public and
    /// can be changed after start-up.
    /// </summary>
    public static List<string> SUPPORTED_LANGUAGES;

    /// <summary>
    /// Public and mutable: any code can replace the dictionary or change entries after start-up,
    /// and nothing here guards that against concurrent access.
    /// </summary>
    public static Dictionary<ID, string> TEXTS;

    /// <summary>
    /// Static constructor: runs once, before the first access to any static member of LOC, so TEXTS
    /// and SUPPORTED_LANGUAGES are always filled before callers read them. Any exception thrown
    /// here surfaces as a TypeInitializationException, and every later use of LOC in the same
    /// process throws again, so a duplicated identifier stops the whole application at its first
    /// localized text rather than showing one wrong message.
    /// </summary>
    static LOC()
	{
		// Check for duplicate keys
		SUPPORTED_LANGUAGES = new List<string> { SUPPORTED_LANGUAGE_EN, SUPPORTED_LANGUAGE_DA, SUPPORTED_LANGUAGE_DE, SUPPORTED_LANGUAGE_FR, SUPPORTED_LANGUAGE_NL };
		// Built fresh on every type initialization and filled only from initTexts, so its content
		// is exactly the English defaults; an identifier missing from initTexts has no entry and
		// an indexer lookup for it would throw KeyNotFoundException.
		TEXTS = new Dictionary<ID, string>();
		// Copies the initializer entries into TEXTS in declaration order. Because the copy stops
		// at the first repeated identifier, the reported duplicate is always the earliest repeat
		// in the list; fixing it may expose the next one on the following run.
		foreach (KeyValuePair<ID, string> init in initTexts)
		{
			// ContainsKey plus Add, not the indexer, so the first definition of an identifier is
			// stored and any repeat reaches the throw below instead of replacing it.
			if (!TEXTS.ContainsKey(init.Key))
			{
				// Add cannot throw here, because ContainsKey has just returned false and the
				// dictionary is filled on one thread during type initialization. When the loop
				// finishes, TEXTS.Count therefore equals the number of entries in initTexts.
				TEXTS.Add(init.Key, init.Value);
				// Skips the duplicate handling for an identifier seen for the first time; only a
				// repeat falls through to the exception.
				continue;
			}
			// Reached only for the second occurrence of an identifier. The error text reports
			// whether both entries carry the same English string, so the person resolving the
			// clash knows whether dropping either entry changes what users see or whether one
			// wording must be chosen on purpose.
			string eqStr = init.Value == TEXTS[init.Key] ? "Luckily they are translated to the same string." : "Unfortunately they are not translated to the same string so choose with care.";
			// Throwing here instead of letting the later entry overwrite the earlier one keeps the
			// table free of silent shadowing: with overwrite, whichever duplicate came last in the
			// initializer would win and the other text would vanish without notice.
			throw new Exception($"The key '{init.Key}' is created twice in 'LocalizationTexts.cs'. {eqStr}");
		}
	}
    #endregion
}
}
