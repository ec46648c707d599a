using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;


namespace Renraro.Data
{
  public class TableAccessorBase : System.ComponentModel.Component, ITableAccessor
  {
    private System.ComponentModel.Container components;
    System.Data.DataTable table;
    TableEditability editability = 0;
    IDbDataAdapter defaultAdapter = null;

    public TableAccessorBase(System.ComponentModel.IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);
      InitializeComponent();
    }

    public TableAccessorBase()
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      InitializeComponent();
    }

    public virtual System.Data.DataTable Table
    {
      get
      {
        if (table == null)
        {
          // The table is created lazily inside its own DataSet, so Update always has a DataSet to
          // pass. It takes its name from the adapter mapping.
          table = new DataSet().Tables.Add(tableName);
        }

        return table;
      }
      set
      {
        table = value;
      }
    }

    public virtual TableEditability Editability
    {
      get
      {
        return editability;
      }
    }

    public void Update()
    {
      Update(Table);
    }

    string tableName
    {
      get
      {
        // Both accessors work on the first table mapping only. They need initializeDefaultAdapter
        // to have run and the adapter to have at least one mapping.
        return ((DataTableMapping)((IList)defaultAdapter.TableMappings)[0]).DataSetTable;
      }
      set
      {
        ((DataTableMapping)((IList)defaultAdapter.TableMappings)[0]).DataSetTable = value;
      }
    }

    #region Component Designer generated code
    protected override void Dispose( bool disposing )
    {
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
    }
		#endregion
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }



    public void Update(System.Data.DataTable table)
    {
      // The adapter updates whichever DataSet table its first mapping names, so that mapping is
      // pointed at the given table's name for the call and then set back. The table must belong to
      // a DataSet.
      string oldTableName = tableName;
      tableName = table.TableName;
      defaultAdapter.Update(table.DataSet);
      tableName = oldTableName;
    }

    /// <summary>
    /// Flags are only ever added from commands present at this moment. Commands assigned later are
    /// not reflected.
    /// </summary>
    void initializeEditability()
    {
      if (defaultAdapter.InsertCommand != null)
      {
        editability |= TableEditability.CanInsert;
      }

      if (defaultAdapter.UpdateCommand != null)
      {
        editability |= TableEditability.CanUpdate;
      }

      if (defaultAdapter.DeleteCommand != null)
      {
        editability |= TableEditability.CanDelete;
      }
    }

    protected void initializeDefaultAdapter(IDbDataAdapter defaultAdapter)
    {
      this.defaultAdapter = defaultAdapter;
      initializeEditability();
    }
  }


  // Out of the build: TableAccessorWebBase has no callers and needs the missing Renraro.Web RemoteType and
  // WebServiceRemoteCaller.
#if false
  internal class TableAccessorWebBase : TableAccessorBase
  {
    private System.ComponentModel.Container components;
    private object[] constructionArgs = null;
    private RemoteType rc;
    private string _connectionString = "";

    public TableAccessorWebBase(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    public TableAccessorWebBase()
      : base()
    {
      InitializeComponent();
    }

    public TableAccessorWebBase(params object[] args)
    {
      InitializeComponent();
      constructionArgs = args;
    }

    protected string connectionString
    {
      set
      {
        _connectionString = value;
      }
    }

    protected RemoteType RC
    {
      get
      {
        // Built once on first use. Later connection string changes do not reach an existing
        // instance.
        if (rc == null) rc = new RemoteType(new WebServiceRemoteCaller(_connectionString), this.GetType().FullName, constructionArgs);
        return rc;
      }
    }

    protected bool isWebCall
    {
      get
      {
        return _connectionString.ToLower().StartsWith("http://");
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
    #endregion
  }
#endif
}
