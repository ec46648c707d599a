/*
 * Picks UTC, database or client time, their date-only variants, or a named zone.
 */
namespace Renraro.Data
{
    public enum TimeZoneType
    {
        Utc,
        Database,
        Client,
        DatabaseDate,
        ClientDate,
        UtcDate,
        TimeZoneName
    }
}
