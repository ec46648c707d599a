namespace Renraro.Model.ImporterExporterCommon
{
    /// <summary>
    /// Separators of imported and exported cell text: values in one cell are separated by ";",
    /// and a ";" inside a value is escaped as "\;".
    /// </summary>
    public static class CommonImportExportConstants
    {
        public static string MultiValueSeparator = ";";
        public static string EscapedMultiValueSeparator = @"\;";
    }
}
