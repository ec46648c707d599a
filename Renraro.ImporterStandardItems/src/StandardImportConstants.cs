namespace Renraro.ImporterStandardItems
{
  /// <summary>
  /// Holds limits shared by the standard items importer.
  /// </summary>
  public static class StandardImportConstants
  {
    /// <summary>The minimum number of columns allowed to import</summary>
    public static int MinImportColumns = 1;
  }
}
