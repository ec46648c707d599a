/*
 * Static helpers that read one field from every node of a tree's multi-selection, either the
 * tree's key field or a named column, as object or int arrays. Each returns null for an empty
 * selection, and values follow the order in which the selection lists its nodes.
 */
using System.Windows.Forms;

using Renraro;


using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Renraro.Win
{
  public class XTreeListUtils
  {
    #region SELECTION_UTILS

    public static object[] GetKeyFieldValues(TreeListMultiSelection selection)
    {
      // The key field name is taken from the first selected node's tree, so the selection must not
      // be empty; the check above ensures that.
      if (selection.Count == 0) return null;
      return GetValues(selection, selection[0].TreeList.KeyFieldName);
    }

    /// <summary>
    /// Copies the named field of each selected node into an array of the same length as the
    /// selection.
    /// </summary>
    public static object[] GetValues(TreeListMultiSelection selection, string columnID)
    {
      if (selection.Count == 0) return null;

      object[] values = new object[selection.Count];
      int i = 0;
      foreach (TreeListNode tln in selection)
      {
        values[i++] = tln[columnID];
      }

      return values;
    }
    #endregion SELECTION_UTILS

    #region SELECTION_UTILS_DEPR

    public static int[] GetKeyFieldValuesAsIntArray(TreeListMultiSelection selection)
    {
      if (selection.Count == 0) return null;
      return GetValuesAsIntArray(selection, selection[0].TreeList.KeyFieldName);
    }

    /// <summary>
    /// Same as GetValues, but each value is unboxed to int, which throws if a field holds another
    /// type such as long.
    /// </summary>
    public static int[] GetValuesAsIntArray(TreeListMultiSelection selection, string columnID)
    {
      if (selection.Count == 0) return null;

      int[] ids = new int[selection.Count];
      int i = 0;
      foreach (TreeListNode tln in selection)
      {
        ids[i++] = (int)tln[columnID];
      }

      return ids;
    }
    #endregion SELECTION_UTILS_DEPR

  } //end of class
}
