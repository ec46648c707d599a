/*
 * Separates a worker action's start from its completion, with None as zero.
 */
namespace Renraro.Scheduling
{
	public enum WorkerActionKind
	{
		None = 0,
		Started = 1,
		Completed = 2,
	}
}
