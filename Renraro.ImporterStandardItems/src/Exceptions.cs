/*
 * Defines the exceptions the standard-items importer can raise. Two of them derive from
 * PCommonBaseException and carry only a message. The third derives from PImportInternalException
 * and also records the path value, the duplicated value and the duplicate count.
 */
using Renraro.ImporterCommon;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterStandardItems
{
    public class PImportStdTooFewColumns : PCommonBaseException
    {
        public PImportStdTooFewColumns(string message): base(message) { }
    }

    public class PImportKeyFeatureSpecifiedDoesNotExist : PCommonBaseException
    {
        public PImportKeyFeatureSpecifiedDoesNotExist(string message) : base(message) { }
    }

    public class PImportDuplicatePathElementInDatabase : PImportInternalException
    {
        public readonly ImportValue PathImportValue;
        public readonly ImportValue DuplicateImportValue;
        public readonly int DuplicateCount;

        // path is null if root:
        public PImportDuplicatePathElementInDatabase(string message, ImportValue pathImportValue, ImportValue duplicateImportValue, int duplicateCount) : base(message) 
        { 
            PathImportValue = pathImportValue;
            DuplicateImportValue = duplicateImportValue;
            DuplicateCount = duplicateCount;
        }

        public bool IsRoot
        {
            // The cast to object makes this a plain reference null check, so any == overload that
            // ImportValue may define is bypassed.
            get { return (object)this.PathImportValue == null; }
        }
    }
}
