/*
 * Exposes read-only connection settings: a database provider, two connection strings, and a
 * RenraroConnectionParameters object.
 */
using Renraro.Win;

namespace Renraro.Data
{
    public interface IRenraroConnectionStringSettings
    {
        DbProvider DbProvider { get; }
        string DatabaseConnectionString { get; }
        string RenraroConnectionString { get; }
        RenraroConnectionParameters RenraroConnectionParameters { get; }
    }
}
