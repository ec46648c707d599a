/*
 * Describes how one column of the imported table is read: its header name, its role (feature
 * value, comment, or one of the parent designators), its optional position and mapping number,
 * and, for feature columns, the feature name with its language extension. Two derived properties
 * classify parent columns further. One says how the parent is named (by name, path or id). The
 * other says whether the column is the from-side or the to-side designator.
 */
using Renraro.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using System;

namespace Renraro.ImporterStandardItems
{
    public class ColumnMapping
    {
        public string ColumnName { get; }
        public DataTableColumnType ColumnType { get; }
        /// <summary>
        /// Null when the column has no position in the source; ToString then shows &lt;None&gt;
        /// instead of a number.
        /// </summary>
        public int? ColumnIndex { get; }
        public int? MappingNo { get; }
        public FeatureNameLanguageExt FeatureNameLanguageExt { get; }

        public ColumnMapping(string columnName, DataTableColumnType columnType, int? columnIndex, int? mappingNo, FeatureNameLanguageExt featureNameLanguageExt)
        {
            ColumnName = columnName;
            ColumnType = columnType;
            ColumnIndex = columnIndex;
            MappingNo = mappingNo;
            FeatureNameLanguageExt = featureNameLanguageExt;
        }

        public bool IsFeature
        {
            get
            {
                return this.ColumnType == DataTableColumnType.Feature;
            }
        }

        public bool IsComment
        {
            get
            {
                return this.ColumnType == DataTableColumnType.Comment;
            }
        }

        /// <summary>
        /// Only Parent, ParentPath, ParentId and ToParentPath columns are valid here. Both path
        /// types map to ParentPath, so a from-path column and a to-path column are named the same
        /// way. Any other type, such as Feature or Comment, throws ArgumentException, so callers
        /// must check the column type first.
        /// </summary>
        public ParentDesignatorKind GetParentDesignatorKind
        {
            get
            {
                switch (ColumnType)
                {
                    case DataTableColumnType.Parent:
                        return ParentDesignatorKind.ParentName;
                    case DataTableColumnType.ParentPath:
                    case DataTableColumnType.ToParentPath:
                        return ParentDesignatorKind.ParentPath;
                    case DataTableColumnType.ParentId:
                        return ParentDesignatorKind.ParentId;
                    default:
                        throw new ArgumentException(string.Format("Unhandled ColumnType {0} when gettting {1}. ParentColumnMapping must be any Parent- or ToParent-designator", ColumnType, nameof(ParentDesignatorKind)));
                }
            }
        }

        /// <summary>
        /// ToParentPath is the only to-side type, and the other three parent types are from-side.
        /// Feature and Comment columns throw ArgumentException here as well.
        /// </summary>
        public ParentFromOrToKind GetParentFromAndToKind
        {
            get
            {
                switch (ColumnType)
                {
                    case DataTableColumnType.Parent:
                    case DataTableColumnType.ParentPath:
                    case DataTableColumnType.ParentId:
                        return ParentFromOrToKind.ParentFromKind;
                    case DataTableColumnType.ToParentPath:
                        return ParentFromOrToKind.ParentToKind;
                    default:
                        throw new ArgumentException(string.Format("Unhandled ColumnType {0} when gettting {1}. ParentColumnMapping must be any Parent- or ToParent-designator", ColumnType, nameof(ParentFromOrToKind)));
                }
            }
        }

        /// <summary>
        /// For example, a Parent column named Parent at index 2 renders as "Parent (ColNo: 2 =&gt;
        /// Parent [Parent])". A feature column shows its feature name text in place of the first
        /// type, and an unknown column type throws instead of rendering.
        /// </summary>
        public override string ToString()
        {
            string typeDisplayText;

            switch (this.ColumnType)
            {
                case DataTableColumnType.Feature:
                    typeDisplayText = FeatureNameLanguageExt.ToImportColumnString();
                    break;
                case DataTableColumnType.Comment:
                    typeDisplayText = "Comment";
                    break;
                case DataTableColumnType.Parent:
                case DataTableColumnType.ParentPath:
                case DataTableColumnType.ParentId:
                case DataTableColumnType.ToParentPath:
                    typeDisplayText = string.Format("{0}", this.ColumnType);
                    break;
                default:
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(DataTableColumnType), this.ColumnType));
            }

            return string.Format("{0} (ColNo: {1} => {2} [{3}])", this.ColumnName, ColumnIndex.HasValue ? ColumnIndex.ToString() : "<None>", typeDisplayText, ColumnType);
        }
    }
}
