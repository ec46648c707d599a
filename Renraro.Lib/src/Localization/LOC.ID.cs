/*
 * Defines LOC.ID, a flat enum of 1010 named constants nested in the partial class LOC. No member
 * has an explicit value, so each member's int value is its position in declaration order, from
 * Actions_Actions at 0 to SupplierPortal_SendResetPasswordRequestedByUserInOrganization at 1009.
 * Names are split by underscores into a leading prefix and further segments, and members that
 * share a prefix sit together. The blank lines and the one block comment only separate those
 * groups and change no value. Adding, removing or moving a member shifts the value of every member
 * after it, while code that names members keeps compiling and keeps the same member.
 */
namespace Renraro.Localization
{
	public partial class LOC
	{
		/// <summary>
		/// No underlying type is given, so ID is backed by int. default(ID), an unassigned ID field
		/// and a cast of zero all equal Actions_Actions, so a zero value cannot be told apart from
		/// a deliberate choice of the first member. Casting an int outside 0 to 1009 to ID throws
		/// nothing and gives a value that Enum.IsDefined rejects. ToString on such a value returns
		/// the number as text, for example "1010".
		/// </summary>
		public enum ID
		{
			/// <summary>
			/// Actions_Actions takes 0 by being first. The Actions_ run holds 0 to 7, so
			/// Actions_Excel_ToManyColumns is 1 and Actions_TheMapTypeCanOnlyBeDefinedOnce is 7. A
			/// member placed before this one would make it 1 and push all 1010 values up by one.
			/// </summary>
			Actions_Actions,
			Actions_Excel_ToManyColumns,
			Actions_Excel_ToManyRows,
			Actions_Excel_UnableToReadImportFile,
			Actions_Excel_WrongIndexSheetSelection,
			Actions_NotUpdated,
			Actions_NotLicensedOrInstalled,
			Actions_TheMapTypeCanOnlyBeDefinedOnce,
			/// <summary>
			/// The two ActiveDirectory_ members sit between the Actions_ and
			/// ActionExecuteInContext_ runs and hold 8 and 9. Groups do not have to follow
			/// alphabetical order. Moving these two below the ActionExecuteInContext_ run would
			/// change seven values: those members would drop from 10–16 to 8–14, and these two
			/// would become 15 and 16.
			/// </summary>
			ActiveDirectory_UserIsNotMemberOfAnyLanguageGroups,
			ActiveDirectory_UserIsNotKnownInActiveDirectory,
			/// <summary>
			/// ActionExecuteInContext_ members hold 10 to 16.
			/// ActionExecuteInContext_SelectedNoOfItems at 16 is the last value before the API_ run
			/// begins at 17.
			/// </summary>
			ActionExecuteInContext_Action,
			ActionExecuteInContext_AllNoOfRowsInGrid,
			ActionExecuteInContext_ExecuteAction,
			ActionExecuteInContext_NoItemSelected,
			ActionExecuteInContext_NoItemSelectedChooseAllItemsInGridOrGoBackAndSelectSomeItems,
			ActionExecuteInContext_SelectedItem,
			ActionExecuteInContext_SelectedNoOfItems,
			/// <summary>
			/// The API_ run starts at 17 with API_CouldNotBeSaved and runs to 47. Inside it,
			/// further segments such as Data_, FeatureConfig_, Items_ and Jobs_ form smaller
			/// groups. API_FeatureConfig_Update_InvalidIdParameter is 21 because it is the fifth
			/// member of this run: 17 + 4.
			/// </summary>
			API_CouldNotBeSaved,
			API_Data_BodyCouldNotBeParsedAsJson,
			API_Data_IncorrectQuery,
			API_FeatureConfig_ConfigurationCouldNotBeCreated,
			API_FeatureConfig_Update_InvalidIdParameter,
			API_FeatureConfig_FeatureCouldNotBeAddedToConfiguration,
			API_FeatureConfig_Order_InvalidParameters,
			/// <summary>
			/// API_Items_ItemNotFound is 24 and API_Items_InvalidDataType is 25. Another API_Items_
			/// member appears at the end of the API_ run, so sorting members by value does not keep
			/// all API_Items_ members together.
			/// </summary>
			API_Items_ItemNotFound,
			API_Items_InvalidDataType,
			API_Items_QueryCouldNotBeRetrieved,
			/// <summary>
			/// The API_Jobs_ members hold 27 to 31, from API_Jobs_ApplicationServerIsNotRunning at
			/// 27 to API_Jobs_NotFound at 31. API_Jobs_CannotDownload_IsNotAFile at 28 carries a
			/// fourth segment, yet it is numbered by position like every other member.
			/// </summary>
			API_Jobs_ApplicationServerIsNotRunning,
			API_Jobs_CannotDownload_IsNotAFile,
			API_Jobs_CannotDownload_NoDataToDownload,
			API_Jobs_NotCurrentlyRunningJobsAndCannotBeStopped,
			API_Jobs_NotFound,
			API_Logging_BinaryCannotBeRestored,
			API_Logging_NoPreviousValuesForFeatureId,
			API_Output_HeaderNotAllowed,
			API_Output_QueryIsMissingLanguages,
			API_InvalidParameterValue,
			API_Remote_CouldNotBeDeleted,
			API_Remote_RemoteWasNotFound,
			/// <summary>
			/// The three API_TheSpecifiedFeatureIdInFrom… members hold 39, 40 and 41 in the order
			/// written. Relational operators on ID compare these ints, so
			/// API_TheSpecifiedFeatureIdInFromDoesNotExist &lt;
			/// API_TheSpecifiedFeatureIdInFromIsNotSelectable is true only because of where the two
			/// are declared.
			/// </summary>
			API_TheSpecifiedFeatureIdInFromDoesNotExist,
			API_TheSpecifiedFeatureIdInFromIsADataTypeProperty,
			API_TheSpecifiedFeatureIdInFromIsNotSelectable,
			API_View_CannotBeSaved,
			API_View_CannotGetValueFromRow,
			API_Filter_CannotBeSaved,
			API_Filter_CannotGetValueFromRow,
			API_Widget_UnableToFindWidget,
			/// <summary>
			/// API_Items_Move_ParentMissing is 47, the last API_ value, and sits apart from
			/// API_Items_ItemNotFound at 24. Moving it up beside that member would lower the 22
			/// members between them by one each and change its own value to 26.
			/// </summary>
			API_Items_Move_ParentMissing,

			/// <summary>
			/// The Dashboard_ run holds 48 to 117, and Dashboard_Access is 48 because 48 members
			/// come before it. Within the run, names follow letter order ignoring case, so a new
			/// Dashboard_ member placed by that order lands mid-run. It would renumber the rest of
			/// this run and every later group.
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
			/// <summary>
			/// Dashboard_Dashboard is 59, Dashboard_DashboardName 60 and Dashboard_Dashboards 61.
			/// Names that differ only by a suffix are still separate members with separate values,
			/// and the compiler rejects two members with exactly the same name.
			/// </summary>
			Dashboard_Dashboard,
			Dashboard_DashboardName,
			Dashboard_Dashboards,
			Dashboard_Delete,
			Dashboard_DeleteSection,
			Dashboard_Edit,
			Dashboard_EditDashboard,
			Dashboard_EditWidget,
			/// <summary>
			/// Dashboard_False is 67 and Dashboard_True is 101; they are ordinary members like the
			/// rest of the run. Casting either to bool does not compile, and casting them to int
			/// gives 67 and 101, which say nothing about truth values.
			/// </summary>
			Dashboard_False,
			Dashboard_Folders,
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
			Dashboard_Ok,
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
			/// <summary>
			/// Dashboard_ScheduledManuel and Dashboard_SectonName keep their spelling as written,
			/// at 91 and 92. Renaming a member keeps its value, but it changes what ToString
			/// returns and what Enum.Parse accepts for that value.
			/// </summary>
			Dashboard_ScheduledManuel,
			Dashboard_SectonName,
			Dashboard_StructuralElements,
			Dashboard_Structure,
			Dashboard_SubTitle,
			Dashboard_TheDashboardIsNoLongerFoundInTheDatabase,
			/// <summary>
			/// Dashboard_TheRefreshModeIsOnEveryLoadButTheWidgetHasTheFollowingScheduledTasks is
			/// 97. Member names have no length rule beyond that of C# identifiers, so long names
			/// like this one compile the same as short ones.
			/// </summary>
			Dashboard_TheRefreshModeIsOnEveryLoadButTheWidgetHasTheFollowingScheduledTasks,
			Dashboard_Title,
			Dashboard_TotalCount,
			Dashboard_Translation,
			Dashboard_True,
			Dashboard_Unnamed,
			Dashboard_Untagged,
			Dashboard_UnusedScheduledWidgetUpdate,
			Dashboard_UsedOnDashbords,
			Dashboard_UseExampleDataInPreview,
			Dashboard_UserId,
			Dashboard_UserName,
			Dashboard_View,
			Dashboard_WidgetIsNotUsedOnAnyDashboard,
			Dashboard_WidgetLibrary,
			Dashboard_WidgetManagement,
			Dashboard_Widgets,
			Dashboard_WidgetTitle,
			Dashboard_WidgetTitleAndSubTitle,
			Dashboard_WithoutValue,
			/// <summary>
			/// Dashboard_WithValue closes the run at 117. Appending a Dashboard_ member here,
			/// rather than in letter order, would still shift the Editors_ values and every later
			/// value by one, because any insertion before the end of the enum renumbers what
			/// follows.
			/// </summary>
			Dashboard_WithValue,

			/// <summary>
			/// Editors_RichTextControl_OK and Editors_RichTextControl_Cancel are 118 and 119. The
			/// blank line above them adds no value, so they follow directly on Dashboard_WithValue
			/// at 117.
			/// </summary>
			Editors_RichTextControl_OK,
			Editors_RichTextControl_Cancel,

			/// <summary>
			/// The EnumsAndConsts_ run holds 120 to 165, starting with EnumsAndConsts_Filter at 120
			/// and EnumsAndConsts_WebFilter at 121. Its RibbonColor_, RoleGroup_ and Role_ members
			/// are grouped only by their shared name segments; the enum itself does not link them
			/// to any other type.
			/// </summary>
			EnumsAndConsts_Filter,
			EnumsAndConsts_WebFilter,
			/// <summary>
			/// The RibbonColor_ members hold 122 to 128, with EnumsAndConsts_RibbonColor_Unknown
			/// last at 128. Because ID has no Flags attribute and uses plain sequential values,
			/// OR-ing two colour members gives an unrelated member or an undefined value. For
			/// example, Blue | Green is 122 | 123 = 123, which is Green itself.
			/// </summary>
			EnumsAndConsts_RibbonColor_Blue,
			EnumsAndConsts_RibbonColor_Green,
			EnumsAndConsts_RibbonColor_Orange,
			EnumsAndConsts_RibbonColor_Purple,
			EnumsAndConsts_RibbonColor_Red,
			EnumsAndConsts_RibbonColor_Teal,
			EnumsAndConsts_RibbonColor_Unknown,
			/// <summary>
			/// The RoleGroup_ members hold 129 to 141. EnumsAndConsts_RoleGroup_None is 137 and
			/// EnumsAndConsts_RoleGroup_Unknown is 141. Neither is zero, so neither matches
			/// default(ID), which is Actions_Actions.
			/// </summary>
			EnumsAndConsts_RoleGroup_Actions,
			EnumsAndConsts_RoleGroup_ActionsImportExport,
			EnumsAndConsts_RoleGroup_ContextSensitiveSelectables,
			EnumsAndConsts_RoleGroup_Dashboard,
			EnumsAndConsts_RoleGroup_Developer,
			EnumsAndConsts_RoleGroup_FeatureData,
			EnumsAndConsts_RoleGroup_FeatureDataImportExport,
			EnumsAndConsts_RoleGroup_Log,
			EnumsAndConsts_RoleGroup_None,
			EnumsAndConsts_RoleGroup_RelatedSortOrderImportExport,
			EnumsAndConsts_RoleGroup_Reporting,
			EnumsAndConsts_RoleGroup_Scheduling,
			EnumsAndConsts_RoleGroup_Unknown,
			/// <summary>
			/// The Role_ members hold 142 to 160, from EnumsAndConsts_Role_CanAccessApiTool at 142
			/// to EnumsAndConsts_Role_Unknown at 160. Enum.GetValues returns members sorted by
			/// value, so here it returns them in the order written.
			/// </summary>
			EnumsAndConsts_Role_CanAccessApiTool,
			EnumsAndConsts_Role_CanAccessDashboard,
			EnumsAndConsts_Role_CanAccessFeatureData,
			EnumsAndConsts_Role_CanAccessLog,
			EnumsAndConsts_Role_CanAccessRecycleBin,
			EnumsAndConsts_Role_CanDesignReports,
			EnumsAndConsts_Role_CanEditSchedules,
			EnumsAndConsts_Role_CanExecuteReports,
			EnumsAndConsts_Role_CanExportActions,
			EnumsAndConsts_Role_CanExportDataFromGrid,
			EnumsAndConsts_Role_CanExportViaReports,
			EnumsAndConsts_Role_CanExportRelatedSortOrders,
			EnumsAndConsts_Role_CanExecuteActions,
			EnumsAndConsts_Role_CanImportActions,
			EnumsAndConsts_Role_CanImportData,
			EnumsAndConsts_Role_CanImportFeatureDataWithoutValidation,
			EnumsAndConsts_Role_CanImportRelatedSortOrders,
			EnumsAndConsts_Role_CanManageContextSensitiveSelectables,
			EnumsAndConsts_Role_Unknown,
			/// <summary>
			/// EnumsAndConsts_Languages through EnumsAndConsts_BookletPages hold 161 to 165 and
			/// close the EnumsAndConsts_ run. They follow the Role_ members without a blank line,
			/// which has no effect on numbering either way.
			/// </summary>
			EnumsAndConsts_Languages,
			EnumsAndConsts_ImageResolution,
			EnumsAndConsts_VariantNaming,
			EnumsAndConsts_BinaryOnDemand,
			EnumsAndConsts_BookletPages,

			/// <summary>
			/// Features_ members hold 166 to 171. Features_CannotDeleteFeatureXBecauseY and
			/// Features_ValueFeatureOnX are plain constants: the enum stores no argument count or
			/// format for a name that contains X or Y.
			/// </summary>
			Features_CannotDeleteFeatureXBecauseY,
			Features_FeatureCannotBeDeletedSince,
			Features_PleaseDeleteRelatedValueFeatureBefore,
			Features_ValueFeatureOnX,
			Features_BaseFeatureOnX,
			Features_ValidationNotSupported,

			/// <summary>
			/// FeatureConfiguration_ members hold 172 to 175. This prefix and the shorter Features_
			/// prefix above are different first segments, so code that groups members by splitting
			/// names at the first underscore would treat them as separate groups.
			/// </summary>
			FeatureConfiguration_ErrorSavingConfigurationToDb,
			FeatureConfiguration_ErrorGettingLastConfigOrderFromDb,
			FeatureConfiguration_ErrorChangingConfigOrderInDb,
			FeatureConfiguration_ErrorUpdatingConfigInDb,

			/// <summary>
			/// FeatureDefinition_ members hold 176 to 179. General_Language and General_Name below
			/// take 180 and 181.
			/// </summary>
			FeatureDefinition_RemoteQueryEditButton,
			FeatureDefinition_RemoteQueryNewButton,
			FeatureDefinition_Validation_SavingFailedWindowTitle,
			FeatureDefinition_RemoteFeatureHasInvalidDataPropertyErrorMsg,

			General_Language,
			General_Name,

			/// <summary>
			/// GUI_ApiQueryTool_ members without a ContextMenu_ segment hold 182 to 189. The blank
			/// line after GUI_ApiQueryTool_DoYouWishToAbortChanges at 189 splits the prefix
			/// visually, but numbering continues at 190.
			/// </summary>
			GUI_ApiQueryTool_Title,
			GUI_ApiQueryTool_ExecuteButton,
			GUI_ApiQueryTool_ResultsTab,
			GUI_ApiQueryTool_ResultsXmlJsonTab,
			GUI_ApiQueryTool_MessagesTab,
			GUI_ApiQueryTool_AbortChanges,
			GUI_ApiQueryTool_InvalidApiQuery,
			GUI_ApiQueryTool_DoYouWishToAbortChanges,

			/// <summary>
			/// GUI_ApiQueryTool_ContextMenu_ members hold 190 to 238, a run of 49. Removing
			/// GUI_ApiQueryTool_ContextMenu_Undo at 190 would move every later member down by one,
			/// so GUI_ApiQueryTool_ContextMenu_Cut would become 190.
			/// </summary>
			GUI_ApiQueryTool_ContextMenu_Undo,
			GUI_ApiQueryTool_ContextMenu_Cut,
			GUI_ApiQueryTool_ContextMenu_Copy,
			GUI_ApiQueryTool_ContextMenu_Paste,
			GUI_ApiQueryTool_ContextMenu_Clear,
			GUI_ApiQueryTool_ContextMenu_SelectAll,
			GUI_ApiQueryTool_ContextMenu_XmlQuerySnippets,
			GUI_ApiQueryTool_ContextMenu_JsonQuerySnippets,
			/// <summary>
			/// Snippets_ members start here at 198 and run to 236, with the two Insert… members and
			/// the Queries_ members in between. They share the Snippets_ segment by name only;
			/// nothing in the enum ties them to the Undo, Cut or Paste members above.
			/// </summary>
			GUI_ApiQueryTool_ContextMenu_Snippets_Comment,
			GUI_ApiQueryTool_ContextMenu_Snippets_QueryBlock,
			GUI_ApiQueryTool_ContextMenu_Snippets_SelectBlock,
			GUI_ApiQueryTool_ContextMenu_Snippets_FromBlock,
			GUI_ApiQueryTool_ContextMenu_Snippets_HavingBlock,
			GUI_ApiQueryTool_ContextMenu_Snippets_WhereBlock,
			GUI_ApiQueryTool_ContextMenu_Snippets_OrBlock,
			GUI_ApiQueryTool_ContextMenu_Snippets_SubBlock,
			GUI_ApiQueryTool_ContextMenu_InsertRenraroApiXmlQuery,
			GUI_ApiQueryTool_ContextMenu_InsertRenraroApiJsonQuery,
			GUI_ApiQueryTool_ContextMenu_InsertEcommerceApiQuery,
			GUI_ApiQueryTool_ContextMenu_Snippets_WithAllParameters,
			/// <summary>
			/// The Clause… snippet members hold 210 to 225, one for each operator name, plus the
			/// ClauseWithHierarchicalNotation member at 226. Their values follow the order written,
			/// not any ordering of the operators, so comparing two of them by value compares only
			/// declaration positions.
			/// </summary>
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithGreaterThanOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotEqualOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithEqualOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLessThanOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithGreaterThanOrEqualOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLessThanOrEqualOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithLikeOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotLikeOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithMatchOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotMatchOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithInOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotInOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithBetweenOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithHasOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithNotHasOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithExecuteOperator,
			GUI_ApiQueryTool_ContextMenu_Snippets_ClauseWithHierarchicalNotation,
			/// <summary>
			/// The Queries_ members hold 227 to 238.
			/// GUI_ApiQueryTool_ContextMenu_Queries_XliffInclExistingTranslationsQuery at 238 is
			/// the last ApiQueryTool member before the BinarySaveAs_ run begins at 239.
			/// </summary>
			GUI_ApiQueryTool_ContextMenu_Queries_DefaultQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_GetVersionQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_DeleteQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_InsertQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_PagingQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_UpdateQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_RemoteFeatureQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_ModifiedDateQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_WebsiteQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_StagingQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_XliffQuery,
			GUI_ApiQueryTool_ContextMenu_Queries_XliffInclExistingTranslationsQuery,

			/// <summary>
			/// The GUI_BinarySaveAs_ run holds 239 to 280. GUI_BinarySaveAs_CustomFileName1ofX is
			/// 240; the digit and the X in its name are only part of the identifier and carry no
			/// value.
			/// </summary>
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
			/// <summary>
			/// The SavingProgress_ members hold 252 to 272, from
			/// GUI_BinarySaveAs_SavingProgress_FileAlreadyExist at 252 to
			/// GUI_BinarySaveAs_SavingProgress_SavingImageProgress at 272.
			/// GUI_BinarySaveAs_SelectedItems follows at 273 without a SavingProgress_ segment.
			/// </summary>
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
			/// <summary>
			/// GUI_BinarySaveAs_RenraroBinaryId is 280 and closes the BinarySaveAs_ run, even
			/// though it breaks the letter order of the members around it. Its value comes only
			/// from its position.
			/// </summary>
			GUI_BinarySaveAs_RenraroBinaryId,

			/// <summary>
			/// GUI_ChangePasswordWindow_ members hold 281 to 285. The three empty lines that follow
			/// add nothing to the count.
			/// </summary>
			GUI_ChangePasswordWindow_Title,
			GUI_ChangePasswordWindow_GroupBoxName,
			GUI_ChangePasswordWindow_OldPassword,
			GUI_ChangePasswordWindow_NewPassword,
			GUI_ChangePasswordWindow_ConfirmNewPassword,



			/// <summary>
			/// Despite the run of blank lines above, this member is 286, directly after
			/// GUI_ChangePasswordWindow_ConfirmNewPassword at 285. Blank lines and comments inside
			/// an enum body never affect member values. The CreateNewConfigurationWindow members
			/// run 286 to 292.
			/// </summary>
			GUI_ContextSensitiveSelectables_CreateNewConfigurationWindowTitle,
			GUI_ContextSensitiveSelectables_CreateNewConfigurationWindow_CreateButton,
			GUI_ContextSensitiveSelectables_CreateNewConfigurationWindow_CreatingContextSensitiveConfiguration,
			GUI_ContextSensitiveSelectables_CreateNewConfigurationWindow_SelectFeature,
			GUI_ContextSensitiveSelectables_CreateNewConfigurationWindowError_ChangingOfWindowStateFailedWithContext,
			GUI_ContextSensitiveSelectables_CreateNewConfigurationWindowError_SelectingContextSensitiveFeatureFailed,
			GUI_ContextSensitiveSelectables_CreateNewConfigurationWindowError_SelectingControllingFeatureFailed,

			/// <summary>
			/// The MenuButton_ members hold 293 to 299. Each one keeps its value only as long as
			/// the 293 members declared before it stay in place.
			/// </summary>
			GUI_ContextSensitiveSelectables_MenuButton_New,
			GUI_ContextSensitiveSelectables_MenuButton_Edit,
			GUI_ContextSensitiveSelectables_MenuButton_Delete,
			GUI_ContextSensitiveSelectables_MenuButton_Refresh,
			GUI_ContextSensitiveSelectables_MenuButton_ShowViolations,
			GUI_ContextSensitiveSelectables_MenuButton_Export,
			GUI_ContextSensitiveSelectables_MenuButton_Import,

			/// <summary>
			/// The SetupWindow members, from GUI_ContextSensitiveSelectables_SetupWindowTitle at
			/// 300 to GUI_ContextSensitiveSelectables_SetupWindow_OperationFailed at 325, are 26
			/// members whose segments mix names with and without an underscore after SetupWindow.
			/// Splitting names at underscores therefore does not yield a uniform second-level group
			/// here.
			/// </summary>
			GUI_ContextSensitiveSelectables_SetupWindowTitle,
			GUI_ContextSensitiveSelectables_SetupWindowConfirm_SetupWindowConfirm,
			GUI_ContextSensitiveSelectables_SetupWindowConfirm_DeleteOperationIsNotReversableAreYouSureYouWantToContinue,
			GUI_ContextSensitiveSelectables_SetupWindowError_SetupWindowError,
			GUI_ContextSensitiveSelectables_SetupWindowErrorWithMsg,
			GUI_ContextSensitiveSelectables_SetupWindowError_ConfigurationDelectionFailed,
			GUI_ContextSensitiveSelectables_SetupWindowError_CreationOfNewConfigurationFailed,
			GUI_ContextSensitiveSelectables_SetupWindowError_LoadingOfExistingConfigurationFailed,
			GUI_ContextSensitiveSelectables_SetupWindowError_ShowViolationsFailed,
			GUI_ContextSensitiveSelectables_SetupWindowError_ExportOfConfigurationFailed,
			GUI_ContextSensitiveSelectables_SetupWindowError_ImportOfConfigurationFailed,
			GUI_ContextSensitiveSelectables_SetupWindowError_RefreshFailed,
			GUI_ContextSensitiveSelectables_SetupWindowError_ConfigurationEnabledStatusUpdateFailed,
			GUI_ContextSensitiveSelectables_SetupWindowSuccess_SetupWindowSuccess,
			GUI_ContextSensitiveSelectables_SetupWindowSuccess_ContextSensitiveSelectableConfigurationWasEnabled,
			GUI_ContextSensitiveSelectables_SetupWindowSuccess_ContextSensitiveSelectableConfigurationWasDeleted,
			GUI_ContextSensitiveSelectables_SetupWindowWarning_SetupWindowWarning,
			GUI_ContextSensitiveSelectables_SetupWindowWarning_SetupHasViolationsDoYouWantToContinue,
			/// <summary>
			/// The SetupWindowColumnName_ members hold 318 to 324, from Enabled at 318 to
			/// ModifiedBy at 324. Any code that maps columns to members by adding an offset to
			/// GUI_ContextSensitiveSelectables_SetupWindowColumnName_Enabled depends on these seven
			/// staying adjacent and in this order.
			/// </summary>
			GUI_ContextSensitiveSelectables_SetupWindowColumnName_Enabled,
			GUI_ContextSensitiveSelectables_SetupWindowColumnName_BaseFeature,
			GUI_ContextSensitiveSelectables_SetupWindowColumnName_ContextSensitiveFeature,
			GUI_ContextSensitiveSelectables_SetupWindowColumnName_ControllingFeature,
			GUI_ContextSensitiveSelectables_SetupWindowColumnName_HasViolatons,
			GUI_ContextSensitiveSelectables_SetupWindowColumnName_ModifiedDate,
			GUI_ContextSensitiveSelectables_SetupWindowColumnName_ModifiedBy,
			GUI_ContextSensitiveSelectables_SetupWindow_OperationFailed,

			/// <summary>
			/// The SetupItemWindow members hold 326 to 338, ending with
			/// GUI_ContextSensitiveSelectables_SetupItemWindow_EmptyItemValue at 338.
			/// </summary>
			GUI_ContextSensitiveSelectables_SetupItemWindowTitle,
			GUI_ContextSensitiveSelectables_SetupItemWindowErrorWithMsg,
			GUI_ContextSensitiveSelectables_SetupItemWindowError_ContextSensitiveItemsRefreshFailed,
			GUI_ContextSensitiveSelectables_SetupItemWindowError_ContextSensitiveItemsStatusUpdateFailed,
			GUI_ContextSensitiveSelectables_SetupItemWindowError_MasterCheckboxValueUpdateFailed,
			GUI_ContextSensitiveSelectables_SetupItemWindowError_VisibleItemsValueUpdateFailed,
			GUI_ContextSensitiveSelectables_SetupItemWindowError_ControllingItemsRefreshFailed,
			GUI_ContextSensitiveSelectables_SetupItemWindowError_SelectionOfControllingItemFailed,
			GUI_ContextSensitiveSelectables_SetupItemWindow_BaseFeatureWithName,
			GUI_ContextSensitiveSelectables_SetupItemWindow_ControllingFeature,
			GUI_ContextSensitiveSelectables_SetupItemWindow_ContextSensitiveFeature,
			GUI_ContextSensitiveSelectables_SetupItemWindow_OperationFailed,
			GUI_ContextSensitiveSelectables_SetupItemWindow_EmptyItemValue,

			/// <summary>
			/// GUI_Deployment_ members hold 339 to 342. GUI_ErrorAddingFeature and
			/// GUI_ErrorMovingFeature then take 343 and 344 and have no segment between GUI_ and
			/// the rest of the name.
			/// </summary>
			GUI_Deployment_BoolToStringDisabled,
			GUI_Deployment_BoolToStringEnabled,
			GUI_Deployment_LocalizablePropertyDoesNotMatchErrorMessage,
			GUI_Deployment_MultivaluePropertyDoesNotMatchErrorMessage,

			GUI_ErrorAddingFeature,
			GUI_ErrorMovingFeature,

			/// <summary>
			/// GUI_FeatureDataPermissions_ members hold 345 to 357. The Can… members start at 349
			/// with CanRead and end at 357 with CanDeSelectValues. Their values are sequential, not
			/// bit flags, so combining them with | gives unrelated values.
			/// </summary>
			GUI_FeatureDataPermissions_Items,
			GUI_FeatureDataPermissions_Values,
			GUI_FeatureDataPermissions_User,
			GUI_FeatureDataPermissions_Type,
			GUI_FeatureDataPermissions_CanRead,
			GUI_FeatureDataPermissions_CanEdit,
			GUI_FeatureDataPermissions_CanMove,
			GUI_FeatureDataPermissions_CanCreate,
			GUI_FeatureDataPermissions_CanDelete,
			GUI_FeatureDataPermissions_CanReadValues,
			GUI_FeatureDataPermissions_CanEditValues,
			GUI_FeatureDataPermissions_CanSelectValues,
			GUI_FeatureDataPermissions_CanDeSelectValues,

			/// <summary>
			/// GUI_FeatureDataImporter_ members hold 358 to 377. The ImportMethodOptions_ pair is
			/// 366 and 367, and the ValidationMethodOptions_ trio is 368 to 370.
			/// </summary>
			GUI_FeatureDataImporter_NoCultureSelectedTextForLocalPc,
			GUI_FeatureDataImporter_NoCultureSelectedTextForApplicationServer,
			GUI_FeatureDataImporter_IncomingDataCultureLabel,
			GUI_FeatureDataImporter_DataCannotBeImportedToRootFeature,
			GUI_FeatureDataImporter_FeatureDataImporterTitle,
			GUI_FeatureDataImporter_FeatureToImportToLabel,
			GUI_FeatureDataImporter_SelectableFeatureValidationLabel,
			GUI_FeatureDataImporter_ImportMethodLabel,
			GUI_FeatureDataImporter_ImportMethodOptions_KeepExistingValuesWhenMissingInImport,
			GUI_FeatureDataImporter_ImportMethodOptions_DeleteExistingValuesWhenMissingInImport,
			GUI_FeatureDataImporter_ValidationMethodOptions_NoValidation,
			GUI_FeatureDataImporter_ValidationMethodOptions_ValidateSelectedFeatures,
			GUI_FeatureDataImporter_ValidationMethodOptions_ValidateAllFeatures,
			GUI_FeatureDataImporter_KeepTheFirstOccurrenceOfRecordsWithDuplicateKeys,
			GUI_FeatureDataImporter_PleaseSelectFeatureBeforeLoadingData,
			GUI_FeatureDataImporter_PleaseSelectFeatureToImportTo,
			GUI_FeatureDataImporter_SelectFeatureToImportTo,
			GUI_FeatureDataImporter_TheDesiredImportFeatureDoesNotExist,
			GUI_FeatureDataImporter_DataCannotBeImportedToExplicitFeature,
			GUI_FeatureDataImporter_DataCanBeImportedOnlyToSelectableBaseFeature,

			/// <summary>
			/// GUI_Features_ members hold 378 to 402. The CouldNotBeSaved_ members run 381 to 389,
			/// and GUI_Features_TheInvalidDataProperty ends the run at 402.
			/// </summary>
			GUI_Features_FeatureItemSecurityNone,
			GUI_Features_FeatureItemSecurityGiveAccess,
			GUI_Features_FeatureItemSecurityRestrainAccess,
			GUI_Features_CouldNotBeSaved_CannotUseRemoteOfTheTypeSync,
			GUI_Features_CouldNotBeSaved_IncorrectSelectionAllowMultiple,
			GUI_Features_CouldNotBeSaved_IncorrectSelectionSelectable,
			GUI_Features_CouldNotBeSaved_IncorrectSelectionBoolean,
			GUI_Features_CouldNotBeSaved_IncorrectSelectionRelatedValue,
			GUI_Features_CouldNotBeSaved_IncorrectSelectionSearch,
			GUI_Features_CouldNotBeSaved_IncorrectSelectionTable,
			GUI_Features_CouldNotBeSaved_PleaseSelectRemoteDataField,
			GUI_Features_CouldNotBeSaved_RemoteFeatureCannotHaveTheFollowingPropertiesEnabled,
			GUI_Features_Disabled,
			GUI_Features_Enabled,
			GUI_Features_FeatureNameIsReservedByRenraro,
			GUI_Features_NameCannotBeginWithANumberAndAllCharactersMustBeAlphaNumeric,
			GUI_Features_NameMayNotBeEmpty,
			GUI_Features_NameMustBeUnique,
			GUI_Features_TheBaseFeatures,
			GUI_Features_TheChildFeatures,
			GUI_Features_TheDataPropertyValueMustBe,
			/// <summary>
			/// The two long IdentityInheritance members are 395 and 396. Name length has no effect
			/// on the value; only the 395 members before the first of them set it.
			/// </summary>
			GUI_Features_TheFeatureIsAnIdentityInheritanceBaseFeatureAndItHasSomeDataPropertiesWhichDoNotMatchTheDataPropertiesOfItsChildFeature,
			GUI_Features_TheFeatureIsAnIdentityInheritanceChildFeatureAndItHasSomeDataPropertiesWhichDoNotMatchTheDataPropertiesOfItsParentFeature,
			GUI_Features_TheFeatureNameIsTooLong,
			GUI_Features_TheInvalidDataProperty,


			/// <summary>
			/// GUI_FormTemplate_CancelButton and GUI_FormTemplate_OkButton are 403 and 404,
			/// following GUI_Features_TheInvalidDataProperty at 402 directly despite the two blank
			/// lines above.
			/// </summary>
			GUI_FormTemplate_CancelButton,
			GUI_FormTemplate_OkButton,

			/// <summary>
			/// GUI_Grid_ members hold 405 to 420. The Ordering_ members take 411 to 414, and the
			/// View_ members take 417 to 420.
			/// </summary>
			GUI_Grid_ContextMenu_SaveFileAs,
			GUI_Grid_ContextMenu_SaveFilesAs,
			GUI_Grid_ContextMenu_SaveImageAs,
			GUI_Grid_ContextMenu_SaveImagesAs,
			GUI_Grid_ContextMenu_Translate,
			GUI_Grid_ExecuteActionInContextOfItems,
			GUI_Grid_Ordering_CustomOrderingNotAllowed,
			GUI_Grid_Ordering_CustomOrderingNotAllowedBecauseOfFilter,
			GUI_Grid_Ordering_CustomOrderingNotAllowedForThisFeature,
			GUI_Grid_Ordering_CustomOrderingNotAllowedBecauseOfShowFamily,
			GUI_Grid_SaveAsFailedWindowTitle,
			GUI_Grid_SaveAsFailedWithMsg,
			GUI_Grid_View_DefinedByFilter,
			GUI_Grid_View_DefinedByCategorizer,
			GUI_Grid_View_ReservedViewNameErrorMessage,
			GUI_Grid_View_TranslateItemsErrorMessage,

			/// <summary>
			/// The GUI_ImageAdvancedSaveAs_ run is the second largest at 50 members, holding 421 to
			/// 470. A member inserted at its start would raise every value from 421 to 1009 by one.
			/// </summary>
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
			/// <summary>
			/// The SavingImagesProgress_ members hold 446 to 465.
			/// GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingImage0OfTotal is 459; the 0 in
			/// that name is only text and says nothing about the member's value.
			/// </summary>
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
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedErrorMessageWithStatus,
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedErrorMessageWithCountAndList,
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingFailedWithMsg,
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingImage0OfTotal,
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfImagesFailedWindowTitle,
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfImagesFinished,
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingOfSomeImagesFailedWindowTitle,
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_SavingWasStoppedMessage,
			GUI_ImageAdvancedSaveAs_SavingImagesProgress_StatusInfo,
			GUI_ImageAdvancedSaveAs_SelectedSaveFoldNotFoundAndCouldNotBeCreated,
			/// <summary>
			/// The TiffCompressionName_ trio holds 466, 467 and 468 in the order LZW, None, ZIP.
			/// The WindowTitle_ pair that follows closes the run at 469 and 470.
			/// </summary>
			GUI_ImageAdvancedSaveAs_TiffCompressionName_LZW,
			GUI_ImageAdvancedSaveAs_TiffCompressionName_None,
			GUI_ImageAdvancedSaveAs_TiffCompressionName_ZIP,
			GUI_ImageAdvancedSaveAs_WindowTitle_SaveImageAs,
			GUI_ImageAdvancedSaveAs_WindowTitle_SaveImagesAs,

			/// <summary>
			/// GUI_ImagePreviewer_ members hold 471 to 477. GUI_ImportExportLogViewer_ members
			/// follow at 478 to 488.
			/// </summary>
			GUI_ImagePreviewer_Button_SaveImageAs,
			GUI_ImagePreviewer_Button_SetImagePoi,
			GUI_ImagePreviewer_Button_ZoomDropDownList,
			GUI_ImagePreviewer_Button_FitImage,
			GUI_ImagePreviewer_Button_FitImageWidth,
			GUI_ImagePreviewer_MetadataParameter,
			GUI_ImagePreviewer_MetadataValue,

			GUI_ImportExportLogViewer_LogSizeInKbName,
			GUI_ImportExportLogViewer_DeleteSelectedButton,
			GUI_ImportExportLogViewer_SelectColumnName,
			GUI_ImportExportLogViewer_AreYouSureYouWantToDeleteWindowTitle,
			GUI_ImportExportLogViewer_AreYouSureYouWantToDeleteText,
			GUI_ImportExportLogViewer_DeleteOfLogsFailedWindowTitle,
			GUI_ImportExportLogViewer_DeleteOfLogsFailedText,
			GUI_ImportExportLogViewer_DeletingOfLogsCanceled,
			GUI_ImportExportLogViewer_DeletingLogs,
			GUI_ImportExportLogViewer_LogDeletionWarningWindowTitle,
			GUI_ImportExportLogViewer_LogDeletionWarningText,

			/// <summary>
			/// GUI_ItemEditor_ holds 489 and 490, and GUI_Output_ holds 491 and 492. The blank
			/// lines between them change nothing.
			/// </summary>
			GUI_ItemEditor_SavingChangesProgressCaption,
			GUI_ItemEditor_UpdateAndRepopulateProgressCaption,

			GUI_Output_Languages,
			GUI_Output_OutputDataType,

			/// <summary>
			/// The GUI_Reports_ lookup options hold 493 to 497, in the order High, Low, Original,
			/// Custom, Medium. Comparing them by value reflects only that order, not any ranking of
			/// resolutions. GUI_ReportDialog_ReportFolder_AllReports takes 498.
			/// </summary>
			GUI_Reports_LookupImageResolutionOptions_High,
			GUI_Reports_LookupImageResolutionOptions_Low,
			GUI_Reports_LookupImageResolutionOptions_Original,
			GUI_Reports_LookupImageResolutionOptions_Custom,
			GUI_Reports_LookupImageResolutionOptions_Medium,
			GUI_ReportDialog_ReportFolder_AllReports,

			/// <summary>
			/// GUI_Scheduler_EditTrigger_ holds 499 and 500, and GUI_SetImagePoi_ members follow at
			/// 501 to 510.
			/// </summary>
			GUI_Scheduler_EditTrigger_LocalTimeTooltip,
			GUI_Scheduler_EditTrigger_NextRunTimeColumnCaption,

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

			/// <summary>
			/// The block beginning here holds 511 to 525. GUI_Settings_NoUserToMigrate at 524
			/// shares only the GUI_Settings_ prefix yet sits inside it; its value comes from
			/// position alone.
			/// </summary>
			GUI_Settings_ActiveDirectory_GroupExsistInAnotherOrganizationUnit,
			GUI_Settings_ActiveDirectory_NotPossibleToSaveGroupsBecauseOfAdminUser,
			GUI_Settings_ActiveDirectory_Saving,
			GUI_Settings_ActiveDirectory_CheckingInactiveUsers,
			GUI_Settings_ActiveDirectory_SyncInactiveUsersButton,
			GUI_Settings_ActiveDirectory_LoginOptions,
			GUI_Settings_ActiveDirectory_MigratedRenraroUsersHeader,
			GUI_Settings_ActiveDirectory_MigratedUsersDescription,
			GUI_Settings_ActiveDirectory_CanNotConvertWithoutEmail,
			GUI_Settings_ActiveDirectory_CanNotConvertWithoutName,
			GUI_Settings_ActiveDirectory_MigratedUserDescription,
			GUI_Settings_ActiveDirectory_MigratedRenraroUserHeader,
			GUI_Settings_ActiveDirectory_MigrateUsers,
			GUI_Settings_NoUserToMigrate,
			GUI_Settings_ActiveDirectory_MigrateDescription,

			/// <summary>
			/// GUI_Settings_BinaryStorage_ members hold 526 to 538. GUI_Settings_FixInvalidImages_
			/// members follow at 539 to 554.
			/// </summary>
			GUI_Settings_BinaryStorage_BinaryStorage,
			GUI_Settings_BinaryStorage_MigrationCannotStartMessage,
			GUI_Settings_BinaryStorage_MigrationCannotStartMessageBecauseStorageServiceWasNotFound,
			GUI_Settings_BinaryStorage_MigrationCannotStartWindowTitle,
			GUI_Settings_BinaryStorage_RenraroExpectedStorageServiceWithVersion,
			GUI_Settings_BinaryStorage_StorageServiceFoundWithVersion,
			GUI_Settings_BinaryStorage_StorageServiceLocationCannotBeEmpty,
			GUI_Settings_BinaryStorage_StorageServiceLocationCannotBeEmptyBecauseThereAreNotLocalBinariesInDb,
			GUI_Settings_BinaryStorage_StorageServiceLocationNotValidUri,
			GUI_Settings_BinaryStorage_StorageServiceLocationNotValidScheme,
			GUI_Settings_BinaryStorage_StorageServiceApiKeyCannotBeEmpty,
			GUI_Settings_BinaryStorage_StorageServiceApiKeyCannotBeEmptyBecauseThereAreNotLocalBinariesInDb,
			GUI_Settings_BinaryStorage_StorageServiceApiKeyNotValidGUID,

			GUI_Settings_FixInvalidImages_ProgressTitle,
			GUI_Settings_FixInvalidImages_CheckingImageStatusInDb,
			GUI_Settings_FixInvalidImages_ProcessingImageData,
			GUI_Settings_FixInvalidImages_OperationXStatusCurrentVsTotalVsPct,
			GUI_Settings_FixInvalidImages_OperationXWasCompleted,
			GUI_Settings_FixInvalidImages_OperationXWasCompletedWithMsg,
			GUI_Settings_FixInvalidImages_OperationXFailedWithMsg,
			GUI_Settings_FixInvalidImages_ThereWereFoundNoImagesToBeFixed,
			GUI_Settings_FixInvalidImages_InvalidImageRepairToolFailedWithMsg,
			GUI_Settings_FixInvalidImages_FoundXImagesInYToFixDoYouWantToRepairTheseImages,
			GUI_Settings_FixInvalidImages_ImagesInX,
			GUI_Settings_FixInvalidImages_FixingImagesInX,
			GUI_Settings_FixInvalidImages_FixFinishedWindowTitle,
			GUI_Settings_FixInvalidImages_FixFailedWindowTitle,
			GUI_Settings_FixInvalidImages_ReportWindowTitle,
			GUI_Settings_FixInvalidImages_ReportMessage,

			/// <summary>
			/// GUI_Settings_Groups_NotPossibleToAddADUserTOGroup is 555 and is the only member with
			/// the Groups_ segment. Because C# names are case-sensitive, a member spelt the same
			/// but with different capital letters would be a separate, legal member.
			/// </summary>
			GUI_Settings_Groups_NotPossibleToAddADUserTOGroup,

			/// <summary>
			/// GUI_Settings_UpdateImageMetadata_ members hold 556 to 570. GUI_Settings_Translation_
			/// members follow at 571 to 577.
			/// </summary>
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

			GUI_Settings_Translation_Translations,
			GUI_Settings_Translation_TranslationService,
			GUI_Settings_Translation_ActiveService,
			GUI_Settings_Translation_APIKey,
			GUI_Settings_Translation_Validation_Error,
			GUI_Settings_Translation_Validation_GoogleTranslateAPIKeyMissing,
			GUI_Settings_Translation_Validation_DeepLAPIKeyMissing,

			/// <summary>
			/// GUI_Settings_MultiFactorAuthentication_ members hold 578 to 595. Within this run,
			/// names go in reverse letter order, from UseSsl at 578 to FromAddress at 595, so
			/// sorting by value and sorting by name give opposite orders.
			/// </summary>
			GUI_Settings_MultiFactorAuthentication_UseSsl,
			GUI_Settings_MultiFactorAuthentication_UserName,
			GUI_Settings_MultiFactorAuthentication_TheSpecifiedHostIsNotAValidURL,
			GUI_Settings_MultiFactorAuthentication_TheSpecifiedEmailIsNotAnValidEmailAddress,
			GUI_Settings_MultiFactorAuthentication_TheSignInBackupCodesIsHidden,
			GUI_Settings_MultiFactorAuthentication_SendTestEmail,
			GUI_Settings_MultiFactorAuthentication_MultiFactorSignInBackupCodes,
			GUI_Settings_MultiFactorAuthentication_Port,
			GUI_Settings_MultiFactorAuthentication_PleaseEnterAUserName,
			GUI_Settings_MultiFactorAuthentication_PleaseEnterAPort,
			GUI_Settings_MultiFactorAuthentication_PleaseEnterAPassword,
			GUI_Settings_MultiFactorAuthentication_PleaseEnterAHost,
			GUI_Settings_MultiFactorAuthentication_Password,
			GUI_Settings_MultiFactorAuthentication_OnlyUseMultiFactorToWebClientLogin,
			GUI_Settings_MultiFactorAuthentication_Host,
			GUI_Settings_MultiFactorAuthentication_GenerateSignInBackupCodes,
			GUI_Settings_MultiFactorAuthentication_FromName,
			GUI_Settings_MultiFactorAuthentication_FromAddress,

			/// <summary>
			/// GUI_Settings_Support_ holds 596 to 599. GUI_SetUserPasswordWindow_ follows at 600 to
			/// 603.
			/// </summary>
			GUI_Settings_Support_GarbageCollect,
			GUI_Settings_Support_UpdateStatistics,
			GUI_Settings_Support_ResetCache,
			GUI_Settings_Support_UpdateImageMetadata,

			GUI_SetUserPasswordWindow_Title,
			GUI_SetUserPasswordWindow_GroupBoxName,
			GUI_SetUserPasswordWindow_NewPassword,
			GUI_SetUserPasswordWindow_ConfirmNewPassword,

			/// <summary>
			/// The system information members hold 604 to 617.
			/// GUI_SystemInformation_SystemInformation is 604, and the
			/// GUI_SystemInformationGroupBox_ members take 605 to 617; their third-level names
			/// differ only by where the underscore falls.
			/// </summary>
			GUI_SystemInformation_SystemInformation,
			GUI_SystemInformationGroupBox_RenraroVersion,
			GUI_SystemInformationGroupBox_SystemInfo,
			GUI_SystemInformationGroupBox_ImportLogs,
			GUI_SystemInformationGroupBox_Server,
			GUI_SystemInformationGroupBox_ConnectionVersion,
			GUI_SystemInformationGroupBox_Database,
			GUI_SystemInformationGroupBox_DatabaseVersion,
			GUI_SystemInformationGroupBox_Copyright,
			GUI_SystemInformationGroupBox_PrivacyPolicy,
			GUI_SystemInformationGroupBox_EndUserLicenseAgreement,
			GUI_SystemInformationGroupBox_AllRightsReserved,
			GUI_SystemInformationGroupBox_Privacy,
			GUI_SystemInformationGroupBox_ViewEULA,

			/// <summary>
			/// The two GUI_This… members are 618 and 619, followed by the GUI_TopMenu_ members from
			/// 620 to 637. The Tools_ members start at 628.
			/// </summary>
			GUI_ThisConfigurationCannotbeMovedHereAsItClashesWithExistingConfigurations,
			GUI_ThisTypeCannotBeAddedBecauseItIsAlreadyDefinedInTheConfiguration,

			GUI_TopMenu_Administration_Administration,
			GUI_TopMenu_Administration_SectionDesignerButtonCaption,

			GUI_TopMenu_Apps,

			GUI_TopMenu_ImportExport_ImportExport,
			GUI_TopMenu_ImportExport_ImportData,
			GUI_TopMenu_ImportExport_ImportRelatedSortOrders,
			GUI_TopMenu_ImportExport_ImportLogs,
			GUI_TopMenu_ImportExport_ExportLogs,

			GUI_TopMenu_Tools_Tools,
			GUI_TopMenu_Tools_LogButtonCaption,
			GUI_TopMenu_Tools_SchedulingButtonCaption,
			GUI_TopMenu_Tools_ExecuteActionsButtonCaption,
			GUI_TopMenu_Tools_SystemInformationButtonCaption,
			GUI_TopMenu_Tools_HelpButtonCaption,
			GUI_TopMenu_Tools_ReportsButtonCaption,
			GUI_TopMenu_Tools_ContextSensibleSelectablesButtonCaption,
			GUI_TopMenu_Tools_ContextSensibleSelectablesUnableToAccess,
			GUI_TopMenu_Tools_ContextSensibleSelectablesUnableToAccessNoRights,

			/// <summary>
			/// GUI_TreeListWithCheckboxes_ members hold 638 to 643. GUI_TypeConfiguration_ members
			/// follow at 644 to 647.
			/// </summary>
			GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Expand,
			GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Collapse,
			GUI_TreeListWithCheckboxes_ToolbarButtonCaption_ToggleAll,
			GUI_TreeListWithCheckboxes_ToolbarButtonCaption_ToggleVisible,
			GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Filter,
			GUI_TreeListWithCheckboxes_ToolbarButtonCaption_Refresh,

			GUI_TypeConfiguration_UnableToAddFeature,
			GUI_TypeConfiguration_YouCannotChooseMoreThanOneFeatureForTheCompactViewWithTheDataTypeImage,
			GUI_TypeConfiguration_YouCannotChooseMoreThanThreeFeatureForTheCompactView,
			GUI_TypeConfiguration_YouCannotChooseMoreThanTwoFeatureForTheCompactView,

			/// <summary>
			/// The four single members GUI_TheNodeAlreadyExistsInTheView,
			/// GUI_TypesTree_ImportFeatureDataMenuItem, GUI_TaskDialog_New and
			/// GUI_Users_MigrateUser hold 648 to 651. They are the last GUI_ members.
			/// </summary>
			GUI_TheNodeAlreadyExistsInTheView,

			GUI_TypesTree_ImportFeatureDataMenuItem,

			GUI_TaskDialog_New,

			GUI_Users_MigrateUser,

			/// <summary>
			/// ImageHandler_ members hold 652 to 662. InvalidImageFixer_ members follow at 663 to
			/// 666.
			/// </summary>
			ImageHandler_ImageGlueNotSupportedImageFormatLoadError,
			ImageHandler_ImageLoadOperationName,
			ImageHandler_ImageMagickImageFormatIsNotReadableError,
			ImageHandler_ImageMagickImageFormatIsNotWritableError,
			ImageHandler_ImageSaveOperationName,
			ImageHandler_UnsuportedColorProfileError,
			ImageHandler_UnsuportedColorSystemError,
			ImageHandler_UnsuportedFitError,
			ImageHandler_UnsuportedTiffCompression,
			ImageHandler_UsnsuportedImageMagickImageFormatError,
			ImageHandler_WatermarkLoadError,

			InvalidImageFixer_DidNotFindAnyImagesForProcessing,
			InvalidImageFixer_DidNotFindAnyImagesForFixing,
			InvalidImageFixer_FailedWithErrorMsg,
			InvalidImageFixer_WasCancelled,

			/// <summary>
			/// The ItemTriggers_ run is the largest at 131 members, holding 667 to 797. A single
			/// insertion here renumbers up to 343 members: the rest of this run and everything
			/// after it.
			/// </summary>
			ItemTriggers_Action,
			ItemTriggers_ActionInput,
			ItemTriggers_ActionsExecutionQueueId,
			ItemTriggers_AFeatureIsNotSpecified,
			ItemTriggers_AGroupIsNotSpecified,
			ItemTriggers_ALanguageIsNotSpecified,
			ItemTriggers_AnActionIsNotSpecified,
			/// <summary>
			/// ItemTriggers_AndLowerCase is 673, and the other …LowerCase members scattered through
			/// the run get their values the same way. The suffix is part of the name only; the enum
			/// holds no text.
			/// </summary>
			ItemTriggers_AndLowerCase,
			ItemTriggers_AnItemIsNotSpecified,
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
			ItemTriggers_Cancel,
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
			ItemTriggers_FeatureLowerCase,
			ItemTriggers_Feature,
			ItemTriggers_FeatureIsMissing,
			ItemTriggers_FilterFrom,
			ItemTriggers_FilterTo,
			ItemTriggers_General,
			ItemTriggers_GroupLowerCase,
			ItemTriggers_Id,
			ItemTriggers_IfAnyValueInSpecificFeature,
			ItemTriggers_IfNoValueInSpecificFeature,
			ItemTriggers_IfAnyValueInFeature,
			ItemTriggers_IfNoValueInFeature,
			ItemTriggers_IfNotSpecificValueInSpecificFeature,
			ItemTriggers_IfValueInFeatureInLanguageIsGreaterThanValue,
			ItemTriggers_IfValueInFeatureInLanguageIsLessThanValue,
			ItemTriggers_IfValueInFeatureInLanguageIsNotValue,
			ItemTriggers_IfValueInFeatureInLanguageIsValue,
			ItemTriggers_IfSpecificValueInSpecificFeature,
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
			ItemTriggers_Ok,
			ItemTriggers_OrLowerCase,
			/// <summary>
			/// ItemTriggers_PlusMinusdays is 755. Enum.Parse with the ignoreCase flag set would
			/// also accept "itemtriggers_plusminusdays", but with the flag off only this exact
			/// casing matches.
			/// </summary>
			ItemTriggers_PlusMinusdays,
			ItemTriggers_Priority,
			ItemTriggers_Refresh,
			ItemTriggers_SecurityGroup,
			ItemTriggers_SelectAFeatureBeforeSelectingAValue,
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
			/// <summary>
			/// The When… members hold 777 to 797, ending with
			/// ItemTriggers_WhenValueIsUpdatedInSpecificFeatureToValue at 797. Enum.GetNames
			/// returns their names sorted by value, which here is the order written.
			/// </summary>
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
			ItemTriggers_WhenValueIsUpdatedInSpecificFeatureFromValue,
			ItemTriggers_WhenValueIsUpdatedInSpecificFeatureFromToValues,
			ItemTriggers_WhenValueIsUpdatedInSpecificFeatureToValue,

			/// <summary>
			/// ItemWithNoValueText is 798 and has no underscore at all. Any code that groups
			/// members by the text before the first underscore would find no prefix for it.
			/// </summary>
			ItemWithNoValueText,

			/// <summary>
			/// MultiFactorAuthentication_ members hold 799 to 817. They are separate from the
			/// GUI_Settings_MultiFactorAuthentication_ members at 578 to 595, because their first
			/// segments differ.
			/// </summary>
			MultiFactorAuthentication_EnterTheSignInCodeToContinue,
			MultiFactorAuthentication_Login,
			MultiFactorAuthentication_RenraroMultiFactorAuthenticationEmail,
			MultiFactorAuthentication_SignInBackupCodeIsGenerated,
			MultiFactorAuthentication_SignInCode,
			MultiFactorAuthentication_SignInCodeEmailBody,
			MultiFactorAuthentication_TestEmailHasBeenSent,
			MultiFactorAuthentication_TestEmailHasBeenSentToYourEmailUserEmailSuccessfully,
			MultiFactorAuthentication_TestEmailHasNotBeenSent,
			MultiFactorAuthentication_TestEmailHasNotBeenSentToYourUserEmailEmail,
			MultiFactorAuthentication_TheMaximumNumberOfAttemptsHasBeenReached,
			MultiFactorAuthentication_TheNewSignInBackupCodeIsGeneratedStoreTheCodesASafePlace,
			MultiFactorAuthentication_TheSignInCodeIsExpired,
			MultiFactorAuthentication_TheSignInCodeIsNotCorrect,
			MultiFactorAuthentication_TheSignInCodeIsNotValidAnymore,
			MultiFactorAuthentication_YourUserHasNoEmailAddAnEmailToYourUserUnderUserSettings,
			MultiFactorAuthentication_TheUserHasNoEmail,
			MultiFactorAuthentication_ThisIsATestMail,
			MultiFactorAuthentication_YourMultiFactorSignInCode,

			/// <summary>
			/// PGridSelectors_ holds 818 and 819. RemoteConnections_ follows at 820 to 825.
			/// </summary>
			PGridSelectors_GridOptionsHeaderPanel_Selected,
			PGridSelectors_GridOptionsHeaderPanel_Available,

			RemoteConnections_Title,
			RemoteConnections_DeleteRemoteConnectionMsgTitle,
			RemoteConnections_DeleteRemoteConnectionMsg,
			RemoteConnections_ContextMenu_Add,
			RemoteConnections_ContextMenu_Edit,
			RemoteConnections_ContextMenu_Delete,

			/// <summary>
			/// RemoteConnectionSetup_ members without a Validation_ segment hold 826 to 845. Their
			/// ContextMenu_ members run 830 to 845, with the Odata_ options at 834 to 841.
			/// </summary>
			RemoteConnectionSetup_Title,
			RemoteConnectionSetup_SaveButton,
			RemoteConnectionSetup_Name,
			RemoteConnectionSetup_ConnectionInfo,
			RemoteConnectionSetup_ContextMenu_DbConnection,
			RemoteConnectionSetup_ContextMenu_Db_Odbc,
			RemoteConnectionSetup_ContextMenu_Db_OleDbWithUserCredentials,
			RemoteConnectionSetup_ContextMenu_Db_OleDbWithIntegratedSecurity,
			RemoteConnectionSetup_ContextMenu_OdataConnection,
			RemoteConnectionSetup_ContextMenu_Odata_NoAuth,
			RemoteConnectionSetup_ContextMenu_Odata_BasicAuth,
			RemoteConnectionSetup_ContextMenu_Odata_BearerTokenAuth,
			RemoteConnectionSetup_ContextMenu_Odata_OauthImplicit,
			RemoteConnectionSetup_ContextMenu_Odata_OauthWithAuthCode,
			RemoteConnectionSetup_ContextMenu_Odata_WinAuthForLocalMachine,
			RemoteConnectionSetup_ContextMenu_Odata_WinAuthForLocalNetwork,
			RemoteConnectionSetup_ContextMenu_WebServiceConnection_WebServiceConnection,
			RemoteConnectionSetup_ContextMenu_WebServiceConnection_Url,
			RemoteConnectionSetup_ContextMenu_SmtpConnection_SmtpConnection,
			RemoteConnectionSetup_ContextMenu_SmtpConnection_Smtp,

			/// <summary>
			/// The RemoteConnectionSetup_Validation_ members hold 846 to 851. Remotes_ holds 852
			/// and 853, and RemoteQueries_ holds 854 to 859.
			/// </summary>
			RemoteConnectionSetup_Validation_InvalidConnectionMsg,
			RemoteConnectionSetup_Validation_SavingFailedWindowTitle,
			RemoteConnectionSetup_Validation_RemoteConnectionNameIsTooLongError,
			RemoteConnectionSetup_Validation_RemoteConnectionNameIsEmptyError,
			RemoteConnectionSetup_Validation_RemoteConnectionNameAlreadyExistError,
			RemoteConnectionSetup_Validation_ConnectionStringTooLongMsg,

			Remotes_ErrorUpdatingRemote,
			Remotes_ErrorInsertingRemoteToDb,

			RemoteQueries_Title,
			RemoteQueries_DeleteRemoteQueryMsg,
			RemoteQueries_DeleteRemoteQueryMsgTitle,
			RemoteQueries_ContextMenu_Add,
			RemoteQueries_ContextMenu_Edit,
			RemoteQueries_ContextMenu_Delete,

			/// <summary>
			/// The RemoteQuerySetup_ members form three blocks split by blank lines: 860 to 865,
			/// the Validation_ members at 866 to 876, and 877 to 884. They are numbered as one
			/// continuous sequence.
			/// </summary>
			RemoteQuerySetup_Title,
			RemoteQuerySetup_SaveButton,
			RemoteQuerySetup_TestButton,
			RemoteQuerySetup_RemoteConnectionNewButton,
			RemoteQuerySetup_RemoteConnectionEditButton,
			RemoteQuerySetup_ExecutingQuery,

			RemoteQuerySetup_Validation_SyncRemoteNotSupportedError,
			RemoteQuerySetup_Validation_RemoteQuerySetupXmlIsNotValid,
			RemoteQuerySetup_Validation_RemoteQuerySetupXmlTypeIsNotValid,
			RemoteQuerySetup_Validation_RemoteQueryNameIsEmptyError,
			RemoteQuerySetup_Validation_RemoteQueryNameIsTooLongError,
			RemoteQuerySetup_Validation_SavingFailedWindowTitle,
			RemoteQuerySetup_Validation_RemoteQueryConnectionErrorMsg,
			RemoteQuerySetup_Validation_RemoteConnectionIsNotsupportedErrorMsg,
			RemoteQuerySetup_Validation_RemoteConnectionIsNotsupportedByRemoteQuerySetupErrorMsg,
			RemoteQuerySetup_Validation_WebServiceRemoteQuerySetupXmlIsEmptyErrorMsg,
			RemoteQuerySetup_Validation_RemoteQueryDoesNotHaveConnectionErrorMsg,

			RemoteQuerySetup_RemoteQueryName,
			RemoteQuerySetup_RemoteConnection,
			RemoteQuerySetup_RemoteQueryType,
			RemoteQuerySetup_ReturnedRows,
			RemoteQuerySetup_Message,
			RemoteQuerySetup_SetupXml,
			RemoteQuerySetup_Insert,
			RemoteQuerySetup_SelectStatement,

			/// <summary>
			/// Report_SuperQueryExport_InvalidExportFormatMessage is 885. UniqueValue_ members
			/// follow at 886 to 900.
			/// </summary>
			Report_SuperQueryExport_InvalidExportFormatMessage,

			UniqueValue_AndMoreNoOfItems,
			UniqueValue_CheckingForDuplicateValues,
			UniqueValue_EnablingUniqueValues,
			UniqueValue_FeatureCanNotEnableDefaultValue,
			UniqueValue_MoreThanOneRowIsUpdatedWithTheSameUniqueValue,
			UniqueValue_MoreThanOneBaseFeatureIsUpdatedWithTheSameUniqueValue,
			UniqueValue_TheFeatureHasUniquinesAndCanNotBeUpdatedViaMulti,
			UniqueValue_TheFeatureValueValueIsNotUniqueAndAllreadyUsedAtItemBaseValue,
			UniqueValue_TheFollowingConfigurationCanNotHaveCopyMarkedAtTheFeatureConfigurations,
			UniqueValue_TheFollowingConfigurationCanNotHaveDefaultValueAtTheFeatureConfigurations,
			UniqueValue_TheFollowingItemsMustHaveUniqueValuesItems,
			UniqueValue_TheValueValueIsNotUniqueAndAllreadyUsedAtItemBaseValueDoYouWantToRestoreTheOriginalValue,
			UniqueValue_ToEnableUniqueValues,
			UniqueValue_UniqueValues,
			UniqueValue_ValueMustBeUnique,

			/// <summary>
			/// Readonly_Readonly, Selectable_Selectable and Multiple_Multiple take 901, 902 and
			/// 903. Each is a one-member group whose name repeats its prefix.
			/// </summary>
			Readonly_Readonly,

			Selectable_Selectable,

			Multiple_Multiple,

			/// <summary>
			/// Scheduler_ members hold 904 to 929. They are a different group from
			/// GUI_Scheduler_EditTrigger_ at 499 and 500, since their first segments differ.
			/// </summary>
			Scheduler_CommandTimeoutMustBeSpecified,
			Scheduler_CommandTimeoutPerIndexHandled,
			Scheduler_CommandTimeoutPerIndexUpdated,
			Scheduler_Days,
			Scheduler_DeleteLogEntriesOlderThan,
			Scheduler_DeleteOldLogEntries,
			Scheduler_FragmentaionForReorganizeIsHigherThanThatForRebuild,
			Scheduler_HowManyDaysOldALogEntryShouldBeInOrderToBeDeleted,
			Scheduler_LeastPageCountMustBeSpecified,
			Scheduler_LeastPageCountToRebuildOrReorganize,
			Scheduler_Pages,
			Scheduler_RebuildDatabaseIndices,
			Scheduler_RebuildFragmentationPercentageNeedsToBeSpecified,
			Scheduler_RebuildIndexWhenFragmentationIsAbove,
			Scheduler_ReorganizeFragmentationPercentageNeedsToBeSpecified,
			Scheduler_ReorganizeIndexWhenFragmentationIsAbove,
			Scheduler_SamplePercentageMustBeSpecified,
			Scheduler_SecondsAbbreviated,
			Scheduler_ShowSystemTasks,
			Scheduler_UpdateDatabaseStatistics,
			Scheduler_UpdateStatisticsWithRowSamplePercentage,
			Scheduler_UpdateWidget,
			Scheduler_SyncInactiveActiveDirectoryUsers,
			Scheduler_WhenUsingUpdateWidgetAWidgetMustBeSelected,
			Scheduler_WidgetToUpdate,
			Scheduler_YouNeedToBeAnAdministratorToEditThisTask,

			/// <summary>
			/// SesInfo_ members hold 930 to 932. UserValidation_ follows at 933 to 942, and Users_
			/// holds 943 to 945.
			/// </summary>
			SesInfo_NoLicenseToRunSystem,
			SesInfo_YouAreTryingToLoadAnOutdatedLicense,
			SesInfo_LicenseExpired,

			UserValidation_WindowsDomainUserAccountDoesNotHavePasswordErrorMsg,
			UserValidation_WindowsDomainUserAccountMustHaveAPasswordMsg,
			UserValidation_InvalidUserId,
			UserValidation_InvalidPasswordErrorMsg,
			UserValidation_UserNotFoundErrorMsg,
			UserValidation_UserNotMemberOfLanguageGroup,
			UserValidation_InvalidPasswordMsg,
			UserValidation_WindowsDomainUserDuplicateErrorMsg,
			UserValidation_UserPasswordWasNotCorrect,
			UserValidation_PasswordWasNotConfirmedMsg,

			Users_MultipleUsersWithSameEmail,
			Users_NoUserFound,
			Users_FoundMoreThanOneUser,

			/* Supplier Organization */
			SupplierPortal_Abbreviation,
			/// <summary>
			/// The block comment above and the SupplierPortal_Abbreviation line take no number, but
			/// that member does: it is 946, and SupplierPortal_MenuNew here is 947. The
			/// SupplierPortal_ run holds 946 to 1009.
			/// </summary>
			SupplierPortal_MenuNew,
			SupplierPortal_MenuEdit,
			SupplierPortal_MenuDelete,
			SupplierPortal_Refresh,
			SupplierPortal_Organization,
			SupplierPortal_PortalUser,
			SupplierPortal_Active,
			SupplierPortal_Inactive,
			SupplierPortal_All,
			SupplierPortal_PortalUsersAndOrganizations,
			SupplierPortal_Organizations,
			SupplierPortal_PortalUsers,
			SupplierPortal_Name,
			SupplierPortal_Email,
			SupplierPortal_OrganizationId,
			SupplierPortal_NoOrganizationId,
			SupplierPortal_EditOrganization,
			SupplierPortal_General,
			SupplierPortal_SupplierPortal,
			/// <summary>
			/// SupplierPortal_AssetPortal is 966 despite its different wording; only the shared
			/// SupplierPortal_ prefix and its position place it in this run.
			/// </summary>
			SupplierPortal_AssetPortal,
			SupplierPortal_InvalidOrganizationAbbreviation,
			SupplierPortal_OrganizationAbbreviationIsAlreadyInUse,
			SupplierPortal_OrganizationNameMayNotBeEmpty,
			SupplierPortal_HasAccessToSupplierPortal,
			SupplierPortal_CanCreateNewProducts,
			SupplierPortal_AutoApproveSubmittedItems,
			SupplierPortal_AutoApproveUpdatedValues,
			SupplierPortal_Languages,
			SupplierPortal_Categories,
			SupplierPortal_SelectLanguagesForSupplier,
			SupplierPortal_SelectCategoriesForSupplier,
			SupplierPortal_EditWithDots,
			SupplierPortal_PleaseConfirm,
			SupplierPortal_ConfirmSwitchOfCategoryId,
			SupplierPortal_ConfirmRemovingCategoryFeature,
			SupplierPortal_CannotDeleteFeatureSinceInUserOnSupplierPortal,
			SupplierPortal_UserID,
			SupplierPortal_OrganizationAbbreviation,
			SupplierPortal_OrganizationName,
			SupplierPortal_UserSystemId,
			SupplierPortal_SendUserAnActivationEmailOnClose,
			SupplierPortal_SendUserAResetPasswordEMailOnClose,
			SupplierPortal_EditOrganizationUser,
			SupplierPortal_UserIdIsNotValid,
			SupplierPortal_UserIdIsNotUnique,
			SupplierPortal_UserNameMustBeFilledOut,
			SupplierPortal_AUserMustBeInAnOrganization,
			SupplierPortal_SelectedOrganizationDoesNotExist,
			SupplierPortal_EmailAddressIsInvalid,
			SupplierPortal_EmailAddressIsAlreadyInUseByAnotherUser,
			SupplierPortal_TheOtherUsesIsNamed,
			SupplierPortal_Roles,
			SupplierPortal_AreYouSureYouWantToDeleteOrganization,
			/// <summary>
			/// SupplierPortal_OrganizationHasXUsersWichWillBeDeletedAsWell is 1000. The X in the
			/// name, like every other placeholder-looking letter in this enum, is only part of the
			/// identifier.
			/// </summary>
			SupplierPortal_OrganizationHasXUsersWichWillBeDeletedAsWell,
			SupplierPortal_AreYouSureYouWantToDeleteOrganizationUser,
			SupplierPortal_CanEditDataInGrid,
			SupplierPortal_CanImportData,
			SupplierPortal_CanExportData,
			SupplierPortal_CanCreateNewUsers,
			SupplierPortal_SendWelcomeMessage,
			SupplierPortal_SendWelcomeMessageToUserFromOrganization,
			SupplierPortal_SendResetPassword,
			/// <summary>
			/// The last member is 1009, and the trailing comma after it is legal in C#. Appending a
			/// new member after it gives the new member 1010 and leaves every existing value
			/// unchanged, so adding at the end is the one change that shifts no existing value.
			/// </summary>
			SupplierPortal_SendResetPasswordRequestedByUserInOrganization,
		}
	}
}
