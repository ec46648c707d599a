/*
 * Tracks the processing of one binary as an IProgress<long> of bytes processed, against a total
 * size that UpdateTotalSize can change. It keeps the current and previous ProgressUpdateState, the
 * kind of the last update, a retry count and errors stored per retry in an int-keyed dictionary.
 * ChangeState, AddError and InitializeRetry are the calls that alter state and errors.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Assets.Binaries
{
	public interface IBinaryProcessingStatus : IProgress<long>
	{
		 Guid BinaryID  { get; }

		 int RetryNumber { get; }

		 Dictionary<int, string> RetryErrors { get; }

		 ProgressUpdateState CurrentState { get; }

		 ProgressUpdateState PreviousState { get; }

		 ProgressUpdateType Type { get; }

		 long BytesProcessed { get; }

		 long TotalSizeInBytes { get; }

		 string Error { get; }

		 Exception Exception { get; }

		 void UpdateProgress(long bytesProcessed);

		 void ChangeState(ProgressUpdateState newState);

		 void AddError(string errorMsg, Exception ex = null);

		 void InitializeRetry(string errorMsg, Exception ex = null);

		 void UpdateTotalSize(long newSizeInBytes);
	}

	public enum ProgressUpdateState
	{
		Stopped,
		InProgress, 
		Failed, 
		Succeeded
	}

	public enum ProgressUpdateType
	{
		NoChange,
		ProgressChange,
		UpdateStateChange, 
		Retry
	}
}
