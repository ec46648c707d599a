/*
 * Extends the base localizer to DevExpress tree lists and nav bars. A tree list or nav bar first
 * has each column or group localized, then falls through to the base Localize. A single column or
 * group is translated under a key built from its owner's hierarchy name and its own name, and
 * returns without reaching the base.
 */
using System.Reflection;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraNavBar;

namespace Renraro {
  [System.Reflection.Obfuscation(Feature="proxy", ApplyToMembers=true)]
  public class XLocalizer : Localizer {
    #region Constructors
    public XLocalizer(string resourceBaseName, Assembly resourceAssembly)
      : base(resourceBaseName, resourceAssembly) {
    }
    public XLocalizer(string resourceBaseName) : this(resourceBaseName, Assembly.GetCallingAssembly()) {
    }
    #endregion

    #region Override Localize methods
    public override void Localize(object obj) {
      TreeList treeList = obj as TreeList;
      if (treeList != null) {
        foreach(TreeListColumn column in treeList.Columns) {
          Localize(column);
        }
      }

      TreeListColumn treeListColumn = obj as TreeListColumn;
      if (treeListColumn != null) {
        // For example, a column named colName whose tree list has hierarchy name H gets the key
        // "H.colName", and its current caption is passed along with the key.
        string key = Localizer.GetControlHierarchyName(treeListColumn.TreeList) + "." + treeListColumn.Name;
        string caption = TranslateAndSetDefaultValue(key, treeListColumn.Caption);
        // An empty translation leaves the existing caption in place.
        if (caption.Length > 0) {
          treeListColumn.Caption = caption;
        }
        return;
      }

      NavBarControl navBarControl = obj as NavBarControl;
      if (navBarControl != null) {
        foreach(NavBarGroup group in navBarControl.Groups) {
          Localize(group);
        }
      }

      NavBarGroup navBarGroup = obj as NavBarGroup;
      if (navBarGroup != null) {
        string key = Localizer.GetControlHierarchyName(navBarGroup.NavBar) + "." + navBarGroup.Name;
        string caption = TranslateAndSetDefaultValue(key, navBarGroup.Caption);
        if (caption.Length > 0) {
          navBarGroup.Caption = caption;
        }
        return;
      }

      base.Localize (obj);
    }
    #endregion
  } // end class XLocalizer
} // end namespace Renraro
