/*
 * Draws import session ids from a database sequence, one new value per call, through a scalar
 * query.
 */
using Renraro.Data;

namespace Renraro.ImporterStandardItems
{
  public static class SessionIdHandler
  {
    private static string _sequenceName = "StandardItemsImporterSessionId";

    public static int GetNextSessionId(IDbUtils dbu)
    {
      return (int)dbu.ExecuteScalar("SELECT NEXT VALUE FOR " + _sequenceName);
    }
  }
}
