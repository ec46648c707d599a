/*
 * Small job-related helpers: a display string for an optional id, the current UTC hour, and fixed
 * groupings of job and download statuses used for filtering. Each status method builds a new list
 * on every call, so callers may modify the result freely.
 */
using System;
using System.Collections.Generic;
using Renraro.Model;

namespace Renraro.Jobs {
	public static class JobHelper {

		public static string NullableIdToDisplay(int? Id) {
			// Example: null gives "Id: -" and 5 gives "Id: 5".
			return "Id: " + (Id.HasValue ? Id.ToString() : "-");
		}

		/// <summary>
		/// Gets the current hour of day in Utc.
		/// </summary>
		/// <returns>2 digit no 00-23 - Utc!</returns>
		public static int GetCurrentUtcHourOfDay() {
			DateTime now = DateTime.UtcNow;
			// DateTime.Hour is an int from 0 to 23, so 07:xx UTC returns 7, with no leading zero.
			int result = now.Hour; 
			return result;
		}

		public static List<JobStatus> GetCreatedPendingAndRunningJobStatuses() {
			var result = new List<JobStatus> { JobStatus.Created, JobStatus.Pending, JobStatus.Running };
			return result;
		}

		public static List<JobStatus> GetPendingAndRunningJobStatuses() {
			var result = new List<JobStatus> { JobStatus.Pending, JobStatus.Running };
			return result;
		}

		public static List<JobStatus> GetAllCompletedJobStatuses() {
			// The four statuses treated as finished; Created, Pending and Running belong to the
			// groups above.
			var result = new List<JobStatus> { JobStatus.Cancelled, JobStatus.Done, JobStatus.Failed, JobStatus.TechnicalFailure };
			return result;
		}
		
		public static List<DownloadStatus> GetShowDownloadIconStatuses() {
			// The download states in which the download icon is still shown.
			var result = new List<DownloadStatus> { DownloadStatus.NotStarted, DownloadStatus.Downloading };
			return result;
		}
	}
} // Renraro.Jobs
