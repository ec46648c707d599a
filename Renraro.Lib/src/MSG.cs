namespace Renraro {
	internal class MSG {
		#region Auto Generated Code By Renraro Resource Parser. Do not edit.
		
		#region Private method to replace tags in resources
		private static string replaceTags(string resource, System.Collections.Generic.Dictionary<string,object> tags) {
			if (resource == null) {
				return "";
			}
			System.Text.StringBuilder sb = new System.Text.StringBuilder(resource.Length + 100);
			int startPos = 0;
			int tagPos = 0;
			while (true) {
				// For safety we wont return a result if to big
				if (sb.Length > 10000) break;
				
				tagPos = resource.IndexOf('{',startPos);
				if (tagPos == -1) break;
				
				if (resource.Length > tagPos + 1 && resource[tagPos + 1] == '{') {
					// Escaped {, replace with single {
					sb.Append(resource.Substring(startPos,tagPos - startPos + 1));
					startPos = tagPos + 2;
					
				} else {
					sb.Append(resource.Substring(startPos,tagPos - startPos));
					startPos = tagPos + 1;
					tagPos = resource.IndexOf('}',startPos);
					if (tagPos == -1) {
						// Missing }
						startPos--;
						break;
					}
					string tagName = resource.Substring(startPos, tagPos - startPos);
					object tagValue;
					if (!string.IsNullOrEmpty(tagName) && tags.TryGetValue(tagName.ToLower(), out tagValue)) {
						sb.Append(tagValue);
					} else {
						// Missing tag value, just add tagname back
						sb.Append("{" + tagName + "}");
					}
					startPos = tagPos + 1;
				}
			}
			
			// Add remaning end of the string
			sb.Append(resource.Substring(startPos));
			
			return sb.ToString();
		}
		#endregion
		internal static string BindingSource_UnableToActivateUser() {
			return MSGResources_Lib.BindingSource_UnableToActivateUser;
		}
		
		internal static string Button_Cancel() {
			return MSGResources_Lib.Button_Cancel;
		}
		
		internal static string Button_OK() {
			return MSGResources_Lib.Button_OK;
		}
		
		internal static string CultureHelper_UnknownCultureX(object cultureX) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "culturex", cultureX }
			};
			return replaceTags(MSGResources_Lib.CultureHelper_UnknownCultureX, ___fd___tagReplacements);
		}
		
		internal static string DashboardLocalization_BarChart() {
			return MSGResources_Lib.DashboardLocalization_BarChart;
		}
		
		internal static string DashboardLocalization_BaseFeature() {
			return MSGResources_Lib.DashboardLocalization_BaseFeature;
		}
		
		internal static string DashboardLocalization_Count() {
			return MSGResources_Lib.DashboardLocalization_Count;
		}
		
		internal static string DashboardLocalization_CreatedBy() {
			return MSGResources_Lib.DashboardLocalization_CreatedBy;
		}
		
		internal static string DashboardLocalization_CreatedDate() {
			return MSGResources_Lib.DashboardLocalization_CreatedDate;
		}
		
		internal static string DashboardLocalization_Dataset() {
			return MSGResources_Lib.DashboardLocalization_Dataset;
		}
		
		internal static string DashboardLocalization_DoughnutChart() {
			return MSGResources_Lib.DashboardLocalization_DoughnutChart;
		}
		
		internal static string DashboardLocalization_GroupBy() {
			return MSGResources_Lib.DashboardLocalization_GroupBy;
		}
		
		internal static string DashboardLocalization_HasValue() {
			return MSGResources_Lib.DashboardLocalization_HasValue;
		}
		
		internal static string DashboardLocalization_HorizontalBarChart() {
			return MSGResources_Lib.DashboardLocalization_HorizontalBarChart;
		}
		
		internal static string DashboardLocalization_Id() {
			return MSGResources_Lib.DashboardLocalization_Id;
		}
		
		internal static string DashboardLocalization_LastUpdated() {
			return MSGResources_Lib.DashboardLocalization_LastUpdated;
		}
		
		internal static string DashboardLocalization_Link() {
			return MSGResources_Lib.DashboardLocalization_Link;
		}
		
		internal static string DashboardLocalization_ModifiedBy() {
			return MSGResources_Lib.DashboardLocalization_ModifiedBy;
		}
		
		internal static string DashboardLocalization_ModifiedDate() {
			return MSGResources_Lib.DashboardLocalization_ModifiedDate;
		}
		
		internal static string DashboardLocalization_Order() {
			return MSGResources_Lib.DashboardLocalization_Order;
		}
		
		internal static string DashboardLocalization_PieChart() {
			return MSGResources_Lib.DashboardLocalization_PieChart;
		}
		
		internal static string DashboardLocalization_ShowOnWeb() {
			return MSGResources_Lib.DashboardLocalization_ShowOnWeb;
		}
		
		internal static string DashboardLocalization_Subtitle() {
			return MSGResources_Lib.DashboardLocalization_Subtitle;
		}
		
		internal static string DashboardLocalization_Title() {
			return MSGResources_Lib.DashboardLocalization_Title;
		}
		
		internal static string DashboardLocalization_TotalCount() {
			return MSGResources_Lib.DashboardLocalization_TotalCount;
		}
		
		internal static string DashboardLocalization_WidgetType() {
			return MSGResources_Lib.DashboardLocalization_WidgetType;
		}
		
		internal static string DateTimeDisplayHelper_TodayAtX(object outputTimeWithMs) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "outputtimewithms", outputTimeWithMs }
			};
			return replaceTags(MSGResources_Lib.DateTimeDisplayHelper_TodayAtX, ___fd___tagReplacements);
		}
		
		internal static string DateTimeHelper_1day() {
			return MSGResources_Lib.DateTimeHelper_1day;
		}
		
		internal static string DateTimeHelper_1hour() {
			return MSGResources_Lib.DateTimeHelper_1hour;
		}
		
		internal static string DateTimeHelper_1minute() {
			return MSGResources_Lib.DateTimeHelper_1minute;
		}
		
		internal static string DateTimeHelper_1second() {
			return MSGResources_Lib.DateTimeHelper_1second;
		}
		
		internal static string DateTimeHelper_LessThan1Sec() {
			return MSGResources_Lib.DateTimeHelper_LessThan1Sec;
		}
		
		internal static string DateTimeHelper_MoreThan99Days() {
			return MSGResources_Lib.DateTimeHelper_MoreThan99Days;
		}
		
		internal static string DateTimeHelper_Xdays(object x) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "x", x }
			};
			return replaceTags(MSGResources_Lib.DateTimeHelper_Xdays, ___fd___tagReplacements);
		}
		
		internal static string DateTimeHelper_Xhours(object x) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "x", x }
			};
			return replaceTags(MSGResources_Lib.DateTimeHelper_Xhours, ___fd___tagReplacements);
		}
		
		internal static string DateTimeHelper_Xminutes(object x) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "x", x }
			};
			return replaceTags(MSGResources_Lib.DateTimeHelper_Xminutes, ___fd___tagReplacements);
		}
		
		internal static string DateTimeHelper_Xseconds(object x) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "x", x }
			};
			return replaceTags(MSGResources_Lib.DateTimeHelper_Xseconds, ___fd___tagReplacements);
		}
		
		internal static string DateTimeHelper_YesterdayAtX(object localDateTime) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "localdatetime", localDateTime }
			};
			return replaceTags(MSGResources_Lib.DateTimeHelper_YesterdayAtX, ___fd___tagReplacements);
		}
		
		internal static string Do_TheDataIsInUseByAnotherRenraroUserOrProcessPleaseTryAgainLater() {
			return MSGResources_Lib.Do_TheDataIsInUseByAnotherRenraroUserOrProcessPleaseTryAgainLater;
		}
		
		internal static string ExceptionsTypes_JobMarkedFailedByClientAndExplanation() {
			return MSGResources_Lib.ExceptionsTypes_JobMarkedFailedByClientAndExplanation;
		}
		
		internal static string ExceptionsTypes_JobMarkedFailedDuringStartUpOfAppServerAndExplanation() {
			return MSGResources_Lib.ExceptionsTypes_JobMarkedFailedDuringStartUpOfAppServerAndExplanation;
		}
		
		internal static string LocalizerDevExpress_Abort() {
			return MSGResources_Lib.LocalizerDevExpress_Abort;
		}
		
		internal static string LocalizerDevExpress_Cancel() {
			return MSGResources_Lib.LocalizerDevExpress_Cancel;
		}
		
		internal static string LocalizerDevExpress_Ignore() {
			return MSGResources_Lib.LocalizerDevExpress_Ignore;
		}
		
		internal static string LocalizerDevExpress_No() {
			return MSGResources_Lib.LocalizerDevExpress_No;
		}
		
		internal static string LocalizerDevExpress_OK() {
			return MSGResources_Lib.LocalizerDevExpress_OK;
		}
		
		internal static string LocalizerDevExpress_Retry() {
			return MSGResources_Lib.LocalizerDevExpress_Retry;
		}
		
		internal static string LocalizerDevExpress_Yes() {
			return MSGResources_Lib.LocalizerDevExpress_Yes;
		}
		
		internal static string Publication_NameMustBeSupplied() {
			return MSGResources_Lib.Publication_NameMustBeSupplied;
		}
		
		internal static string Publication_PublicationSettingsMustBeSupplied() {
			return MSGResources_Lib.Publication_PublicationSettingsMustBeSupplied;
		}
		
		internal static string PublicationFolder_PublicationFolderNoName() {
			return MSGResources_Lib.PublicationFolder_PublicationFolderNoName;
		}
		
		internal static string Report_NameMustBeSupplied() {
			return MSGResources_Lib.Report_NameMustBeSupplied;
		}
		
		internal static string Report_SuperQueryMustBeSupplied() {
			return MSGResources_Lib.Report_SuperQueryMustBeSupplied;
		}
		
		internal static string Report_VisibleMustBeSupplied() {
			return MSGResources_Lib.Report_VisibleMustBeSupplied;
		}
		
		internal static string ReportFolder_ReportFolderNoName() {
			return MSGResources_Lib.ReportFolder_ReportFolderNoName;
		}
		
		internal static string ReportImportExportHelper_ErrorReadingContentOfTheFile() {
			return MSGResources_Lib.ReportImportExportHelper_ErrorReadingContentOfTheFile;
		}
		
		internal static string ReportImportExportHelper_RootElmIsNotNamedCorrectlyShouldBeReport() {
			return MSGResources_Lib.ReportImportExportHelper_RootElmIsNotNamedCorrectlyShouldBeReport;
		}
		
		internal static string ReportImportExportHelper_RootElmIsNotNamedCorrectlyShouldBeReportTemplate() {
			return MSGResources_Lib.ReportImportExportHelper_RootElmIsNotNamedCorrectlyShouldBeReportTemplate;
		}
		
		internal static string ReportTemplate_NameMustBeSupplied() {
			return MSGResources_Lib.ReportTemplate_NameMustBeSupplied;
		}
		
		internal static string Schedule_ScheduleMustHaveAStartTimeSupplied() {
			return MSGResources_Lib.Schedule_ScheduleMustHaveAStartTimeSupplied;
		}
		
		internal static string Schedule_ScheduleMustHaveItsFrequencySet() {
			return MSGResources_Lib.Schedule_ScheduleMustHaveItsFrequencySet;
		}
		
		internal static string Schedule_WhenAssigningOnlyRunFromTheOnlyRunToMustAlsoBeAssignedAndViceVersa() {
			return MSGResources_Lib.Schedule_WhenAssigningOnlyRunFromTheOnlyRunToMustAlsoBeAssignedAndViceVersa;
		}
		
		internal static string Schedule_WhenUsingDailyTheRecurEveryXDaysMustBeSetToANumberGreaterThanOrEqualTo1() {
			return MSGResources_Lib.Schedule_WhenUsingDailyTheRecurEveryXDaysMustBeSetToANumberGreaterThanOrEqualTo1;
		}
		
		internal static string Schedule_WhenUsingDaysOfMonthYouMustSupplyAtLeastOneDayOfAMonthToRun() {
			return MSGResources_Lib.Schedule_WhenUsingDaysOfMonthYouMustSupplyAtLeastOneDayOfAMonthToRun;
		}
		
		internal static string Schedule_WhenUsingHourlyTheRecurEveryXHoursMustbeSetToANumberGreaterThanOrEqualTo1() {
			return MSGResources_Lib.Schedule_WhenUsingHourlyTheRecurEveryXHoursMustbeSetToANumberGreaterThanOrEqualTo1;
		}
		
		internal static string Schedule_WhenUsingMinutelyTheRecurEveryXMinutesMustBeSetToANumberGreaterThanOrEqualTo1() {
			return MSGResources_Lib.Schedule_WhenUsingMinutelyTheRecurEveryXMinutesMustBeSetToANumberGreaterThanOrEqualTo1;
		}
		
		internal static string Schedule_WhenUsingMonthlyItMustBeChosenWhetherToRunOnDaysOrDaysOfWeek() {
			return MSGResources_Lib.Schedule_WhenUsingMonthlyItMustBeChosenWhetherToRunOnDaysOrDaysOfWeek;
		}
		
		internal static string Schedule_WhenUsingMonthlyYouMustSpecifyAtLeastOneMonthToRun() {
			return MSGResources_Lib.Schedule_WhenUsingMonthlyYouMustSpecifyAtLeastOneMonthToRun;
		}
		
		internal static string Schedule_WhenUsingSecondlyTheRecurEveryXSecondsMustBeSetToANumberGreaterThanOrEqualTo1() {
			return MSGResources_Lib.Schedule_WhenUsingSecondlyTheRecurEveryXSecondsMustBeSetToANumberGreaterThanOrEqualTo1;
		}
		
		internal static string Schedule_WhenUsingWeekdaysOfMonthYouMustSupplyAtLeastOneDayOccurrence() {
			return MSGResources_Lib.Schedule_WhenUsingWeekdaysOfMonthYouMustSupplyAtLeastOneDayOccurrence;
		}
		
		internal static string Schedule_WhenUsingWeekdaysOfMonthYouMustSupplyAtLeastOneDayOfTheWeek() {
			return MSGResources_Lib.Schedule_WhenUsingWeekdaysOfMonthYouMustSupplyAtLeastOneDayOfTheWeek;
		}
		
		internal static string Schedule_WhenUsingWeeklyTheRecurEveryXWeeksMustBeSetToANumberGreaterThanOrEqualTo1() {
			return MSGResources_Lib.Schedule_WhenUsingWeeklyTheRecurEveryXWeeksMustBeSetToANumberGreaterThanOrEqualTo1;
		}
		
		internal static string Schedule_WhenUsingWeeklyYouMustSpecifyAtLeastOneDayOfTheWeekThatItMayRun() {
			return MSGResources_Lib.Schedule_WhenUsingWeeklyYouMustSpecifyAtLeastOneDayOfTheWeekThatItMayRun;
		}
		
		internal static string Task_Disabled() {
			return MSGResources_Lib.Task_Disabled;
		}
		
		internal static string Task_NameMustBeSupplied() {
			return MSGResources_Lib.Task_NameMustBeSupplied;
		}
		
		internal static string Task_NoActionDefined() {
			return MSGResources_Lib.Task_NoActionDefined;
		}
		
		internal static string Task_NoEnabledScheduledTriggers() {
			return MSGResources_Lib.Task_NoEnabledScheduledTriggers;
		}
		
		internal static string Task_NoScheduledTriggersDefined() {
			return MSGResources_Lib.Task_NoScheduledTriggersDefined;
		}
		
		internal static string Task_Unknown() {
			return MSGResources_Lib.Task_Unknown;
		}
		
		internal static string Task_XActionsDefined(object a) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "a", a }
			};
			return replaceTags(MSGResources_Lib.Task_XActionsDefined, ___fd___tagReplacements);
		}
		
		internal static string Task_XScheduledTriggers(object c) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "c", c }
			};
			return replaceTags(MSGResources_Lib.Task_XScheduledTriggers, ___fd___tagReplacements);
		}
		
		internal static string TaskAction_ActionMusthaveItsTypeSet() {
			return MSGResources_Lib.TaskAction_ActionMusthaveItsTypeSet;
		}
		
		internal static string TaskAction_ExecuteActionWithIdX(object x) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "x", x }
			};
			return replaceTags(MSGResources_Lib.TaskAction_ExecuteActionWithIdX, ___fd___tagReplacements);
		}
		
		internal static string TaskAction_FailsFirstX(object onlyFailFirstString) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "onlyfailfirststring", onlyFailFirstString }
			};
			return replaceTags(MSGResources_Lib.TaskAction_FailsFirstX, ___fd___tagReplacements);
		}
		
		internal static string TaskAction_IfEnablingLogCommandForEveryXSecondsItMustBeSetToAValueGreaterThan0() {
			return MSGResources_Lib.TaskAction_IfEnablingLogCommandForEveryXSecondsItMustBeSetToAValueGreaterThan0;
		}
		
		internal static string TaskAction_LogEverySecondUntilFailsAfterXX(object failsAfterSecondString, object x) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "failsaftersecondstring", failsAfterSecondString },
				{ "x", x }
			};
			return replaceTags(MSGResources_Lib.TaskAction_LogEverySecondUntilFailsAfterXX, ___fd___tagReplacements);
		}
		
		internal static string TaskAction_LogEveryXAndStopAfterX(object logEverySecondString, object stopAfterSecondString) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "logeverysecondstring", logEverySecondString },
				{ "stopaftersecondstring", stopAfterSecondString }
			};
			return replaceTags(MSGResources_Lib.TaskAction_LogEveryXAndStopAfterX, ___fd___tagReplacements);
		}
		
		internal static string TaskAction_None() {
			return MSGResources_Lib.TaskAction_None;
		}
		
		internal static string TaskAction_RunIndefinitely() {
			return MSGResources_Lib.TaskAction_RunIndefinitely;
		}
		
		internal static string TaskAction_Unknown() {
			return MSGResources_Lib.TaskAction_Unknown;
		}
		
		internal static string TaskAction_WhenUsingExecuteActionAnActionMustBeSelected() {
			return MSGResources_Lib.TaskAction_WhenUsingExecuteActionAnActionMustBeSelected;
		}
		
		internal static string TaskAction_WhenUsingTheTestFailAfterXSecondsTheOnlyFailFirstYAttempsMustBeSetToSomethingLessThanOrEqualTo100() {
			return MSGResources_Lib.TaskAction_WhenUsingTheTestFailAfterXSecondsTheOnlyFailFirstYAttempsMustBeSetToSomethingLessThanOrEqualTo100;
		}
		
		internal static string TaskAction_WhenUsingTheTestLogEveryXSecondsTheLogEveryXSecondsItMustBeSetToAtLeast1() {
			return MSGResources_Lib.TaskAction_WhenUsingTheTestLogEveryXSecondsTheLogEveryXSecondsItMustBeSetToAtLeast1;
		}
		
		internal static string TaskAction_WhenUsingTheTestLogEveryXSecondsTheStopAfterSecondsMustBeSetToAtLeast1() {
			return MSGResources_Lib.TaskAction_WhenUsingTheTestLogEveryXSecondsTheStopAfterSecondsMustBeSetToAtLeast1;
		}
		
		internal static string TaskAction_WhenUsingTheTetFailAfterXSecondsTheFailsAfterSecondsMustBeSetToAtLeast1() {
			return MSGResources_Lib.TaskAction_WhenUsingTheTetFailAfterXSecondsTheFailsAfterSecondsMustBeSetToAtLeast1;
		}
		
		internal static string TaskFolder_NoName() {
			return MSGResources_Lib.TaskFolder_NoName;
		}
		
		internal static string TaskLocalization_10minutes() {
			return MSGResources_Lib.TaskLocalization_10minutes;
		}
		
		internal static string TaskLocalization_15minutes() {
			return MSGResources_Lib.TaskLocalization_15minutes;
		}
		
		internal static string TaskLocalization_1hour() {
			return MSGResources_Lib.TaskLocalization_1hour;
		}
		
		internal static string TaskLocalization_1minute() {
			return MSGResources_Lib.TaskLocalization_1minute;
		}
		
		internal static string TaskLocalization_2hours() {
			return MSGResources_Lib.TaskLocalization_2hours;
		}
		
		internal static string TaskLocalization_30minutes() {
			return MSGResources_Lib.TaskLocalization_30minutes;
		}
		
		internal static string TaskLocalization_5minutes() {
			return MSGResources_Lib.TaskLocalization_5minutes;
		}
		
		internal static string TaskLocalization_April() {
			return MSGResources_Lib.TaskLocalization_April;
		}
		
		internal static string TaskLocalization_August() {
			return MSGResources_Lib.TaskLocalization_August;
		}
		
		internal static string TaskLocalization_Create() {
			return MSGResources_Lib.TaskLocalization_Create;
		}
		
		internal static string TaskLocalization_Daily() {
			return MSGResources_Lib.TaskLocalization_Daily;
		}
		
		internal static string TaskLocalization_days() {
			return MSGResources_Lib.TaskLocalization_days;
		}
		
		internal static string TaskLocalization_DaysColon() {
			return MSGResources_Lib.TaskLocalization_DaysColon;
		}
		
		internal static string TaskLocalization_Debug() {
			return MSGResources_Lib.TaskLocalization_Debug;
		}
		
		internal static string TaskLocalization_DebugMode() {
			return MSGResources_Lib.TaskLocalization_DebugMode;
		}
		
		internal static string TaskLocalization_December() {
			return MSGResources_Lib.TaskLocalization_December;
		}
		
		internal static string TaskLocalization_Delete() {
			return MSGResources_Lib.TaskLocalization_Delete;
		}
		
		internal static string TaskLocalization_Edited() {
			return MSGResources_Lib.TaskLocalization_Edited;
		}
		
		internal static string TaskLocalization_Enqueued() {
			return MSGResources_Lib.TaskLocalization_Enqueued;
		}
		
		internal static string TaskLocalization_Error() {
			return MSGResources_Lib.TaskLocalization_Error;
		}
		
		internal static string TaskLocalization_Failed() {
			return MSGResources_Lib.TaskLocalization_Failed;
		}
		
		internal static string TaskLocalization_February() {
			return MSGResources_Lib.TaskLocalization_February;
		}
		
		internal static string TaskLocalization_First() {
			return MSGResources_Lib.TaskLocalization_First;
		}
		
		internal static string TaskLocalization_Fourth() {
			return MSGResources_Lib.TaskLocalization_Fourth;
		}
		
		internal static string TaskLocalization_Fri() {
			return MSGResources_Lib.TaskLocalization_Fri;
		}
		
		internal static string TaskLocalization_Friday() {
			return MSGResources_Lib.TaskLocalization_Friday;
		}
		
		internal static string TaskLocalization_Hourly() {
			return MSGResources_Lib.TaskLocalization_Hourly;
		}
		
		internal static string TaskLocalization_hours() {
			return MSGResources_Lib.TaskLocalization_hours;
		}
		
		internal static string TaskLocalization_Immediately() {
			return MSGResources_Lib.TaskLocalization_Immediately;
		}
		
		internal static string TaskLocalization_Info() {
			return MSGResources_Lib.TaskLocalization_Info;
		}
		
		internal static string TaskLocalization_January() {
			return MSGResources_Lib.TaskLocalization_January;
		}
		
		internal static string TaskLocalization_July() {
			return MSGResources_Lib.TaskLocalization_July;
		}
		
		internal static string TaskLocalization_June() {
			return MSGResources_Lib.TaskLocalization_June;
		}
		
		internal static string TaskLocalization_Last() {
			return MSGResources_Lib.TaskLocalization_Last;
		}
		
		internal static string TaskLocalization_LogFlushTask() {
			return MSGResources_Lib.TaskLocalization_LogFlushTask;
		}
		
		internal static string TaskLocalization_March() {
			return MSGResources_Lib.TaskLocalization_March;
		}
		
		internal static string TaskLocalization_May() {
			return MSGResources_Lib.TaskLocalization_May;
		}
		
		internal static string TaskLocalization_Minutely() {
			return MSGResources_Lib.TaskLocalization_Minutely;
		}
		
		internal static string TaskLocalization_Minutes() {
			return MSGResources_Lib.TaskLocalization_Minutes;
		}
		
		internal static string TaskLocalization_Mon() {
			return MSGResources_Lib.TaskLocalization_Mon;
		}
		
		internal static string TaskLocalization_Monday() {
			return MSGResources_Lib.TaskLocalization_Monday;
		}
		
		internal static string TaskLocalization_Monthly() {
			return MSGResources_Lib.TaskLocalization_Monthly;
		}
		
		internal static string TaskLocalization_NeverRun() {
			return MSGResources_Lib.TaskLocalization_NeverRun;
		}
		
		internal static string TaskLocalization_None() {
			return MSGResources_Lib.TaskLocalization_None;
		}
		
		internal static string TaskLocalization_November() {
			return MSGResources_Lib.TaskLocalization_November;
		}
		
		internal static string TaskLocalization_October() {
			return MSGResources_Lib.TaskLocalization_October;
		}
		
		internal static string TaskLocalization_OnASchedule() {
			return MSGResources_Lib.TaskLocalization_OnASchedule;
		}
		
		internal static string TaskLocalization_Pending() {
			return MSGResources_Lib.TaskLocalization_Pending;
		}
		
		internal static string TaskLocalization_Ping() {
			return MSGResources_Lib.TaskLocalization_Ping;
		}
		
		internal static string TaskLocalization_Ready() {
			return MSGResources_Lib.TaskLocalization_Ready;
		}
		
		internal static string TaskLocalization_RefreshTask() {
			return MSGResources_Lib.TaskLocalization_RefreshTask;
		}
		
		internal static string TaskLocalization_Running() {
			return MSGResources_Lib.TaskLocalization_Running;
		}
		
		internal static string TaskLocalization_RunOnce() {
			return MSGResources_Lib.TaskLocalization_RunOnce;
		}
		
		internal static string TaskLocalization_Sat() {
			return MSGResources_Lib.TaskLocalization_Sat;
		}
		
		internal static string TaskLocalization_Saturday() {
			return MSGResources_Lib.TaskLocalization_Saturday;
		}
		
		internal static string TaskLocalization_Scheduler() {
			return MSGResources_Lib.TaskLocalization_Scheduler;
		}
		
		internal static string TaskLocalization_Second() {
			return MSGResources_Lib.TaskLocalization_Second;
		}
		
		internal static string TaskLocalization_Secondly() {
			return MSGResources_Lib.TaskLocalization_Secondly;
		}
		
		internal static string TaskLocalization_Seconds() {
			return MSGResources_Lib.TaskLocalization_Seconds;
		}
		
		internal static string TaskLocalization_SecondTolast() {
			return MSGResources_Lib.TaskLocalization_SecondTolast;
		}
		
		internal static string TaskLocalization_September() {
			return MSGResources_Lib.TaskLocalization_September;
		}
		
		internal static string TaskLocalization_SettingsChanged() {
			return MSGResources_Lib.TaskLocalization_SettingsChanged;
		}
		
		internal static string TaskLocalization_Start() {
			return MSGResources_Lib.TaskLocalization_Start;
		}
		
		internal static string TaskLocalization_Started() {
			return MSGResources_Lib.TaskLocalization_Started;
		}
		
		internal static string TaskLocalization_Stop() {
			return MSGResources_Lib.TaskLocalization_Stop;
		}
		
		internal static string TaskLocalization_Succeeded() {
			return MSGResources_Lib.TaskLocalization_Succeeded;
		}
		
		internal static string TaskLocalization_Success() {
			return MSGResources_Lib.TaskLocalization_Success;
		}
		
		internal static string TaskLocalization_Sun() {
			return MSGResources_Lib.TaskLocalization_Sun;
		}
		
		internal static string TaskLocalization_Sunday() {
			return MSGResources_Lib.TaskLocalization_Sunday;
		}
		
		internal static string TaskLocalization_Third() {
			return MSGResources_Lib.TaskLocalization_Third;
		}
		
		internal static string TaskLocalization_Thu() {
			return MSGResources_Lib.TaskLocalization_Thu;
		}
		
		internal static string TaskLocalization_Thursday() {
			return MSGResources_Lib.TaskLocalization_Thursday;
		}
		
		internal static string TaskLocalization_Tue() {
			return MSGResources_Lib.TaskLocalization_Tue;
		}
		
		internal static string TaskLocalization_Tuesday() {
			return MSGResources_Lib.TaskLocalization_Tuesday;
		}
		
		internal static string TaskLocalization_Unknown() {
			return MSGResources_Lib.TaskLocalization_Unknown;
		}
		
		internal static string TaskLocalization_Warning() {
			return MSGResources_Lib.TaskLocalization_Warning;
		}
		
		internal static string TaskLocalization_Wed() {
			return MSGResources_Lib.TaskLocalization_Wed;
		}
		
		internal static string TaskLocalization_Wednesday() {
			return MSGResources_Lib.TaskLocalization_Wednesday;
		}
		
		internal static string TaskLocalization_WeekDays() {
			return MSGResources_Lib.TaskLocalization_WeekDays;
		}
		
		internal static string TaskLocalization_Weekly() {
			return MSGResources_Lib.TaskLocalization_Weekly;
		}
		
		internal static string TaskLocalization_WeeksOn() {
			return MSGResources_Lib.TaskLocalization_WeeksOn;
		}
		
		internal static string TaskLocalization_WorkerTask() {
			return MSGResources_Lib.TaskLocalization_WorkerTask;
		}
		
		internal static string TaskSettings_SettingsMustHaveRetryAttemptsSetToANumberBetween0And10() {
			return MSGResources_Lib.TaskSettings_SettingsMustHaveRetryAttemptsSetToANumberBetween0And10;
		}
		
		internal static string TaskSettings_WhenRetryingEnabledRetryAfterMustBeBetween0andX(object maxSecs) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "maxsecs", maxSecs }
			};
			return replaceTags(MSGResources_Lib.TaskSettings_WhenRetryingEnabledRetryAfterMustBeBetween0andX, ___fd___tagReplacements);
		}
		
		internal static string TaskTrigger_TriggerMustHaveItsTypeSet() {
			return MSGResources_Lib.TaskTrigger_TriggerMustHaveItsTypeSet;
		}
		
		internal static string TaskTrigger_UnknownTriggerTypeX(object TriggerType) {
			System.Collections.Generic.Dictionary<string,object> ___fd___tagReplacements = new System.Collections.Generic.Dictionary<string,object> {
				{ "triggertype", TriggerType }
			};
			return replaceTags(MSGResources_Lib.TaskTrigger_UnknownTriggerTypeX, ___fd___tagReplacements);
		}
		
		internal static string TaskTrigger_WhenTriggerTypeisOnAScheduleAScheduleMustBeAssigned() {
			return MSGResources_Lib.TaskTrigger_WhenTriggerTypeisOnAScheduleAScheduleMustBeAssigned;
		}
		#endregion
	}
}
