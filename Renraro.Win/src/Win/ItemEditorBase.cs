/*
 * Base user control for editing the current item of a data source. Setting DataSource calls the
 * virtual dataBind hook for subclasses. DataSourcePosition reads and writes the position of this
 * control's BindingContext entry for that source. BindTo and the ListEditor setter also data-bind
 * DataSourcePosition to Position in another binding context, so the editor follows that list's
 * current row. onDataSourceUpdate commits the current edit and then raises DataSourceUpdate.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Renraro.Win {
  public class DataSourceUpdateEventArgs : EventArgs {
		#region Data members
    private Object DataSource;
		private int DataSourcePosition;
		#endregion

    #region Constructors
    public DataSourceUpdateEventArgs(object dataSource) : this(dataSource, 0) {
    }
    public DataSourceUpdateEventArgs(object dataSource, int dataSourcePosition) {
			DataSource = dataSource;
			DataSourcePosition = dataSourcePosition;
		}
    #endregion
  }

  [System.Reflection.Obfuscation(Exclude=true, Feature="warn-on-reflection")]
  public class ItemEditorBase : System.Windows.Forms.UserControl, IItemEditor {
    #region Constructor
    public ItemEditorBase() {
      // This call is required by the Win.Form Designer.
      InitializeComponent();
    }
    #endregion

    #region IItemEditor Members
    public void MoveForward() {
      DataSourcePosition += 1;
    }
    /// <summary>
    /// DataSource must be set before the binding is added, since the DataSourcePosition setter
    /// indexes BindingContext by it.
    /// </summary>
    public void BindTo(object dataSource, BindingContext bindingContext) {
      DataSource = dataSource;
      DataBindings.Add("DataSourcePosition", bindingContext[dataSource], "Position");
    }
    [System.Reflection.Obfuscation(Exclude=true, Feature="warn-on-reflection")]
    public object ListEditor {
      set {
        // Reads DataSource by reflection from any object with a property of that name typed
        // object, and throws otherwise. The BindingContext property is optional; without it no
        // position binding is made.
        PropertyInfo pi = value.GetType().GetProperty("DataSource", typeof(object));
				if (pi == null) {
					throw new Exception(string.Format("Type '{0}' cannot bind to an object with no DataSource property!", GetType().FullName));
				}
        DataSource = pi.GetValue(value, null);
        System.Diagnostics.Debug.WriteLine("DataSource: " + DataSource);
        pi = value.GetType().GetProperty("BindingContext", typeof(BindingContext));

        if (pi != null) {
          BindingContext bindingContext = (BindingContext) pi.GetValue(value, null);
          DataBindings.Add("DataSourcePosition", bindingContext[DataSource], "Position");
          
        }
      }
    }

    [Category("Data")]
    [DefaultValue((string)null)]
    [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
    public object DataSource {
      get { return dataSource; }
      set {
        dataSource = value;
        if (value != null) {
          dataBind(value);
        }
      }
    }
    [Category("Data")]
    [DefaultValue(-1)]
    public int DataSourcePosition {
			get {
				// -1 means no source, matching the DefaultValue attribute.
				if (dataSource == null)
					return -1;
				else
  				return BindingContext[dataSource].Position;
			}
      // Setting requires a DataSource, since BindingContext is indexed by it.
      set { BindingContext[dataSource].Position = value; }
    }

    [Category("Data")]
    public event DataSourceUpdateEventHandler DataSourceUpdate;

    public void ShowEditor() {
      // Shows the hosting form if there is one; otherwise wraps this control in a new
      // ContainerForm sized to fit it.
      if (ParentForm != null) {
        ParentForm.Show();
      }
      else {
        new ContainerForm().SetControl(this).Show();
      }
    }
		#endregion
		
		protected void onDataSourceUpdate() {
      // Pending edits of the current item are committed before listeners receive the source and
      // position.
      BindingContext[dataSource].EndCurrentEdit();
			if (DataSourceUpdate != null) {
				DataSourceUpdate(this, new DataSourceUpdateEventArgs(dataSource, DataSourcePosition));
			}
    }

		/// <summary>
		/// Override to bind the subclass's controls; called only with a non-null source.
		/// </summary>
		protected virtual void dataBind(Object dataSource) {
		}
		#region System stuffdf ==================================================>

		#region Variable declaration
    private System.ComponentModel.Container components = null;
    private object dataSource;
		#endregion

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

		#region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      // 
      // ItemEditorBase
      // 
      this.Name = "ItemEditorBase";
      this.Size = new System.Drawing.Size(216, 120);
    }
		#endregion
		#endregion
  }
}
