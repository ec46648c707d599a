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
		Succes = 60
	}
}
