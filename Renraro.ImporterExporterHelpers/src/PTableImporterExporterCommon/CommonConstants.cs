/*
 * Shared import/export settings: the multi-value and feature/language separators, the base-feature
 * prefix, the comment marker, and size limits of 100,000 filled cells, a 512 MiB zip and a 20 MiB
 * binary file.
 */
namespace Renraro.PTableImporterExporterCommon {
    public static class CommonConstants {
        public static string MultiValueSeparator = ";";
        public static string EscapedMultiValueSeparator = @"\;";
        public static char FeatureLanguageSeparator = '_';
        public static string BaseFeatureDesignator = "_Value";
        public static char CommentOutChar = '#';
        public static long MaxFilledCellCount = 100000L;
        public static long MaxZipSize = 512L * 1024 * 1024;
        public static long MaxBinaryFileSize = 20L * 1024 * 1024;
    }
}
