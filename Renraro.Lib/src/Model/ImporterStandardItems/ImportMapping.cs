using System.Collections.Generic;

namespace Renraro.Model.ImporterStandardItems
{
    public enum ByValueOrItemId
    {
        ByValue,
        ItemId
    }

    /// <summary>
    /// Maps one Excel column to a feature (and language); a mapping imports unless DoImport is false.
    /// </summary>
    public class ImportMapping
    {
        public string ExcelHeader { get; }
        public string FeatureNameOrId { get; }
        public string Language { get; }
        public ByValueOrItemId? ByValueOrItemId { get; }
        public bool DoImport { get; }

        public ImportMapping(string excelHeader, string featureNameOrId, string language, ByValueOrItemId? byValueOrItemId, bool? doImport)
        {
            ExcelHeader = excelHeader;
            FeatureNameOrId = featureNameOrId;
            Language = language;
            ByValueOrItemId = byValueOrItemId;
            DoImport = doImport ?? true;
        }
    }

    public class ImportMappingEqualityComparer : IEqualityComparer<ImportMapping>
    {
        public bool Equals(ImportMapping x, ImportMapping y)
        {
            if (x == null || y == null)
                return x == null && y == null;
            // A missing text equals an empty one (XML stores both as an empty element).
            return (x.ExcelHeader ?? "") == (y.ExcelHeader ?? "") && (x.FeatureNameOrId ?? "") == (y.FeatureNameOrId ?? "")
                && (x.Language ?? "") == (y.Language ?? "") && x.ByValueOrItemId == y.ByValueOrItemId && x.DoImport == y.DoImport;
        }

        public int GetHashCode(ImportMapping obj) => (obj?.ExcelHeader ?? "").GetHashCode() ^ (obj?.FeatureNameOrId ?? "").GetHashCode();
    }

    /// <summary>
    /// The mappings of an import, in column order.
    /// </summary>
    public class ImportMappings : List<ImportMapping>
    {
        public ImportMappings()
        {
        }

        /// <summary>
        /// Null gives an empty list.
        /// </summary>
        public ImportMappings(IEnumerable<ImportMapping> mappings) : base(mappings ?? new ImportMapping[0])
        {
        }
    }
}
