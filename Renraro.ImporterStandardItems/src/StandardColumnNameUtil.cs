/*
 * Classifies an import column header into a column type and, for feature columns, builds the
 * feature, language and id details that describe it. GetColumnTypeFromColumnName tests the name in
 * a fixed order: structural headers (comment, parent path, parent, parent id, to-parent path),
 * then base and stage feature designators, then a lookup in the feature cache. A cache hit is
 * tagged as base, stage or custom by GetKindFromFeature, which compares feature IDs.
 * DoesColumnNameMakeSenseForImport is a looser check that only splits the name and looks for a
 * comment, an import designator or a known feature.
 */
using Lorviro.Dal;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.ImporterStandardItems
{
  public static class StandardColumnNameUtil
  {
    /// <summary>
    /// Returns null, with a null out value, when nothing matches or when a stage column appears
    /// while stageCFeature is null. The out value is non-null only for Feature results. Because of
    /// the check order, a name matching a structural header is never treated as a feature.
    /// </summary>
    public static DataTableColumnType? GetColumnTypeFromColumnName(
      ICFeatures featureCache,
      string columnName,
      ICFeature baseCFeature,
      ICFeature stageCFeature,
      out FeatureNameLanguageExt featureNameLanguageExt)
    {
      if (CommonImportExportUtil.IsComment(columnName))
      {
        featureNameLanguageExt = null;
        return new DataTableColumnType?(DataTableColumnType.Comment);
      }
      if (CommonImportExportUtil.IsParentPath(columnName))
      {
        featureNameLanguageExt = null;
        return new DataTableColumnType?(DataTableColumnType.ParentPath);
      }
      if (CommonImportExportUtil.IsParent(columnName))
      {
        featureNameLanguageExt = null;
        return new DataTableColumnType?(DataTableColumnType.Parent);
      }
      if (CommonImportExportUtil.IsParentId(columnName))
      {
        featureNameLanguageExt = null;
        return new DataTableColumnType?(DataTableColumnType.ParentId);
      }
      if (CommonImportExportUtil.IsToParentPath(columnName))
      {
        featureNameLanguageExt = null;
        return new DataTableColumnType?(DataTableColumnType.ToParentPath);
      }
      string str;
      if (ColumnNameUtil.IsBaseFeatureDesignatorWithPossibleExtraInfo(columnName, out str))
      {
        // baseCFeature is dereferenced here, so it must be non-null whenever a base designator can
        // occur; str holds the extra text taken from the header.
        featureNameLanguageExt = new FeatureNameLanguageExt(baseCFeature.Name, str, FeatureNameLanguageKind.Base, ColumnNameUtil.GetIdDesignator(columnName));
        return new DataTableColumnType?(DataTableColumnType.Feature);
      }
      if (ColumnNameUtil.IsStageFeatureDesignatorWithPossibleExtraInfo(columnName, out str))
      {
        // With no stage feature for this import, a stage column is reported as unrecognized rather
        // than raising an error.
        if (stageCFeature == null)
        {
          featureNameLanguageExt = null;
          return new DataTableColumnType?();
        }
        featureNameLanguageExt = new FeatureNameLanguageExt(stageCFeature.Name, str, FeatureNameLanguageKind.Stage, ColumnNameUtil.GetIdDesignator(columnName));
        return new DataTableColumnType?(DataTableColumnType.Feature);
      }
      ICFeature cFeature;
      IdDesignator idDesignator;
      if (FeatureNameLanguageUtil.TryGetFeatureAndLanguageFromColumnName(columnName, featureCache, out cFeature, out str, out idDesignator))
      {
        // A cache match can still be the base or stage feature, so its kind is derived by ID
        // rather than assumed custom.
        featureNameLanguageExt = new FeatureNameLanguageExt(cFeature.Name, str, StandardColumnNameUtil.GetKindFromFeature(cFeature, baseCFeature, stageCFeature), idDesignator);
        return new DataTableColumnType?(DataTableColumnType.Feature);
      }
      featureNameLanguageExt = null;
      return new DataTableColumnType?();
    }

    public static FeatureNameLanguageKind GetKindFromFeature(
      ICFeature cFeature,
      ICFeature baseCFeature,
      ICFeature stageCFeature)
    {
      // Base is tested first, so a feature whose ID equals both the base and stage IDs is reported
      // as Base. stageCFeature may be null; baseCFeature may not.
      return cFeature.ID == baseCFeature.ID ? FeatureNameLanguageKind.Base : (stageCFeature != null && cFeature.ID == stageCFeature.ID ? FeatureNameLanguageKind.Stage : FeatureNameLanguageKind.Custom);
    }

    public static bool DoesColumnNameMakeSenseForImport(ICFeatures featureCache, string columnName)
    {
      IdDesignator idDesignator;
      string featureDesignator;
      CommentKind commentKind;
      string languageDesignator;
      ColumnNameUtil.SplitColumnName(columnName, out featureDesignator, out languageDesignator, out commentKind, out idDesignator);
      // Neither language nor stage availability is checked here, so a name accepted by this test
      // can still yield null from GetColumnTypeFromColumnName.
      return commentKind == CommentKind.Comment || CommonImportExportConstants.IsAnyImportDesignator(featureDesignator) || featureCache.GetCFeatureByNameOrId(featureDesignator) != null;
    }
  }
}
