/*
 * Holds one warning raised while an import mapping is applied: its kind, its message and the
 * mapping it concerns. A comparer that hash-based collections can use counts two warnings as equal
 * when their kind and mapping match.
 */
using Renraro.Model.ImporterStandardItems;
using System;
using System.Collections.Generic;

namespace Renraro.ImporterStandardItems
{
    public class ApplyImportMappingWarning
    {
        public ApplyImportMappingWarningKind WarningKind { get; }
        public string Message { get; }
        public ImportMapping ImportMapping { get; }

        public ApplyImportMappingWarning(ApplyImportMappingWarningKind warningKind, string message, ImportMapping importMapping)
        {
            this.WarningKind = warningKind;
            this.Message = message;
            this.ImportMapping = importMapping;
        }

        /// <summary>
        /// The output shows only the kind and the mapping's debug display, not the message text.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "[{0}] - {1}",
                this.WarningKind,
                ImportMapping.ToDebugDisplay()
            );
        }
    }

    public class ApplyImportMappingWarningEqualityComparer : IEqualityComparer<ApplyImportMappingWarning>
    {
        private ImportMappingEqualityComparer _importMappingComparer;

        public ApplyImportMappingWarningEqualityComparer()
        {
            _importMappingComparer = new ImportMappingEqualityComparer();
        }

        /// <summary>
        /// The message plays no part in equality, so two warnings with the same kind and mapping
        /// but different text count as the same.
        /// </summary>
        public bool Equals(ApplyImportMappingWarning x, ApplyImportMappingWarning y)
        {
            return
                x.WarningKind == y.WarningKind &&
                x.ImportMapping.Equals(y.ImportMapping);
        }

        public int GetHashCode(ApplyImportMappingWarning obj)
        {
            var hash1 = obj.WarningKind.GetHashCode();
            var hash2 = _importMappingComparer.GetHashCode(obj.ImportMapping);

            return Utils.HashUtil.CombineHashCodes(hash1, hash2);
        }
    }
}
