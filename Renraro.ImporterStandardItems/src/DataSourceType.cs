/*
 * Kinds of import input, recorded as text in the run's logged parameters.
 */
namespace Renraro.ImporterStandardItems
{
  public enum DataSourceType
  {
    Excel,
    DataTable,
  }
}
