namespace Renraro.Jobs
{
	/// <summary>
	/// Values are spaced by ten. The outcome states Failed, Warning and Succes all rank above
	/// Running.
	/// </summary>
	public enum JobStatus
	{
		None = 0,
		Created = 10,
		Pending = 20,
		Running = 30,
		Failed = 40,
		Warning = 50,
		Succes = 60,
		// Done and Completed are other names of Succes.
		Done = Succes,
		Completed = Succes,
		WaitingToUploadFiles = 70,
		ReadyToExecute = 80,
		TechnicalFailure = 90,
		Cancelled = 100
	}
}
