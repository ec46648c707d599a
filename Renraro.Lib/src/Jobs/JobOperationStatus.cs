/*
 * Created (10) or Completed (20); the default value zero matches no member.
 */
namespace Renraro.Jobs
{
    public enum JobOperationStatus
    {
        Created = 10,
        Completed = 20,
    }
}
