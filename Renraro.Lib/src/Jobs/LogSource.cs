/*
 * Which task or component wrote a log entry; codes step by ten, skipping 40.
 */
namespace Renraro.Jobs
{
    public enum LogSource
    {
        None = 0,
        Main = 10,
        Maintenance = 20,
        Worker = 30,
        BinaryManager = 50,
        Download = 60,
        Upload = 70,
        ClientMaintenance = 80,
        BinaryMigration=90,
    }
}
