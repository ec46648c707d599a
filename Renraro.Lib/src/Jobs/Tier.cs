/*
 * Which tier code runs on: the application server or a client.
 */
namespace Renraro.Jobs
{
    public enum Tier
    {
        ApplicationServer,
        Client
    }
}
