namespace Renraro.Model
{
    /// <summary>
    /// Number of jobs per outcome.
    /// </summary>
    public class JobStatusCounters
    {
        public int Succes { get; set; }
        public int Failed { get; set; }
        public int Running { get; set; }
    }
}
