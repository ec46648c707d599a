/*
 * Shared enums and delegate signatures for the standard-items importer, with no state or logic;
 * reordering any enum member changes the underlying integer values stored or compared by callers.
 */
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterStandardItems {
    public enum ValidationKind { Quick, Full }

    
    /// <summary>
    /// None is the first member, so an unassigned ApplyImportMappingWarningKind defaults to it as
    /// value 0.
    /// </summary>
    public enum ApplyImportMappingWarningKind {
        None,
        ExcelCaptionNotFoundInData,
        FeatureNotFound,
        MappingMissesLanguage,
        MappingHasUnwantedLanguage,
    }

    public delegate int CreateRowWithParentIdDelegate(int parentId, ImportValue importValue);
    public delegate ItemHierarchyTreeNode CreateRowAndReturnNodeDelegate(int parentId, ImportValue importValue, ImportValueEqualityComparer comparer);
    /// <summary>
    /// Returns int? so a callee can report the absence of a parent id as null.
    /// </summary>
    public delegate int? GetParentIdDelegate();
    public delegate void AssignNewParentIdToItemDelegate(int itemId, int newParentId);

    public enum DataTableColumnType { Feature, Comment, ParentPath, Parent, ParentId, ToParentPath};

    public enum FeatureSupportKind { ImportToFeature, BaseFeature, KeyFeature}

    public enum NodeKind { FakeRoot, Normal}

    public enum FeatureListKind { AllFeatures, ConfiguredFeatures }

}
