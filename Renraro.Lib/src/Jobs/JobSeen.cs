/*
 * Seen flag with values 10 and 20; the default zero matches neither.
 */
namespace Renraro.Jobs
{
    public enum JobSeen
    {
        NotSeen = 10,
        Seen = 20,
    }
}
