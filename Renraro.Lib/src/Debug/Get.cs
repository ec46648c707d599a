/*
 * Static debug helpers that turn ADO.NET data, clipboard or drag data objects, and assembly
 * resources into readable strings or DataTables. The DataSet helpers call the DataTable helpers,
 * which format each changed row through DataRowValues. DataRowValues uses rowValue to print every
 * row version. IDataObjectFormats builds one row per data format; through addDetail it adds a
 * child table for each array-valued format, linked by a relation. The private constructor keeps
 * the class from being instantiated.
 */
using System;
using System.IO;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

namespace Renraro.Debug
{
	public sealed class Get
	{
		private Get(){}
		#region DataSet -------------------

		public static string DataSetChangesOverview(DataSet dataSet)
		{
			string overview = "DataSet(" + dataSet.DataSetName + ")ChangesOverview:";
			foreach(DataTable table in dataSet.Tables)
			{
				// Each table is listed with all values of its changed rows, or "NO CHANGES".
				overview += "\r\n\r\n" + DataTableChangedRowsValues(table);
			}
			return overview;
		}
		public static string DataSetChangedRowStates(DataSet dataSet)
		{
			string stateInfo = "DataSet(" + dataSet.DataSetName + ")Changes:  DataRowState";
			if(dataSet.HasChanges(DataRowState.Added)) stateInfo += " .Added";
			if(dataSet.HasChanges(DataRowState.Deleted)) stateInfo += " .Deleted";
			if(dataSet.HasChanges(DataRowState.Detached)) stateInfo += " .Detached";
			if(dataSet.HasChanges(DataRowState.Modified)) stateInfo += " .Modified";
			if(dataSet.HasChanges(DataRowState.Unchanged)) stateInfo += " .Unchanged";

			return stateInfo;
		}

		#endregion

		#region DataTable -----------------

		public static string DataTableChangedRowStates(DataTable table)
		{
			string stateInfo = "DataTable(" + table.TableName + ")Changes:  DataRowState";
			// GetChanges returns null when no row has the requested state, hence the null check
			// before counting.
			DataTable t = table.GetChanges(DataRowState.Added); if(t != null && t.Rows.Count>0) stateInfo += " .Added";
			t = table.GetChanges(DataRowState.Deleted); if(t != null && t.Rows.Count>0) stateInfo += " .Deleted";
			t = table.GetChanges(DataRowState.Detached); if(t != null && t.Rows.Count>0) stateInfo += " .Detached";
			t = table.GetChanges(DataRowState.Modified); if(t != null && t.Rows.Count>0) stateInfo += " .Modified";
			t = table.GetChanges(DataRowState.Unchanged); if(t != null && t.Rows.Count>0) stateInfo += " .Unchanged";

			return stateInfo;
		}
		public static string DataTableChangedRowsValues(DataTable table)
		{
			string values = "DataTable(" + table.TableName + ")ChangedRowsValues:";
			DataTable changes = table.GetChanges();
			// GetChanges returns null when the table has no pending changes.
			if(changes == null || changes.Rows.Count == 0) return values + " NO CHANGES";

			foreach(DataRow row in changes.Rows)
			{
				values += "\r\n\r\n" + DataRowValues(row);
			}

			return values;
		}


		#endregion

		#region DataRow -------------------

		public static string DataRowValues(DataRow row) { return DataRowValues(row,false); }
		public static string DataRowValues(DataRow row, bool changedValuesOnly)
		{
			string values = "DataRowValues" + (changedValuesOnly ? " (Changed Only)" : "") 
									+ " (RowState = " + row.RowState.ToString() + "):";
			
			DataColumn col;
			string originalValue, currentValue, proposedValue;
			for(int i = 0; i < row.Table.Columns.Count; i++)
			{
				col = row.Table.Columns[i];
				// rowValue gives "N/A" for a version the row lacks and "NULL" for DBNull. For
				// example, an added row has no Original, so it prints Original = 'N/A'.
				originalValue = rowValue(row,col,DataRowVersion.Original);
				currentValue = rowValue(row,col,DataRowVersion.Current);
				proposedValue = rowValue(row,col,DataRowVersion.Proposed);

				if(changedValuesOnly)
				{
					// Versions are compared by their text forms. Original '5' and Current '7' give
					// a line with Current in brackets. For an added row, Original is 'N/A', so
					// every column is listed.
					if(row.HasVersion(DataRowVersion.Current) && currentValue != originalValue)
					{
						values += "\r\n" + col.ColumnName + ": Original = '" + originalValue + "', [Current = '" + currentValue + "'], Proposed = '" + proposedValue + "'";
					}
					// A Proposed version exists only while the row is being edited, so this line
					// appears only for an edit in progress that differs from Current.
					if( row.HasVersion(DataRowVersion.Current) && row.HasVersion(DataRowVersion.Proposed) 
						&& currentValue != proposedValue)
					{
						values += "\r\n" + col.ColumnName + ": Original = '" + originalValue + "', Current = '" + currentValue + "', [Proposed = '" + proposedValue + "']";
					}
				}
				else
				{
					values += "\r\n" + col.ColumnName + ": Original = '" + originalValue + "', Current = '" + currentValue + "', Proposed = '" + proposedValue + "'";
				}
			}
			return values;
		}
		private static string rowValue(DataRow row, DataColumn col, DataRowVersion version)
		{
			if(row.HasVersion(version))
			{
				if(!row.IsNull(col,version))
				{
					return row[col,version].ToString();
				}
				return "NULL";
			}
			return "N/A";
		}


		#endregion
		#region IDataObject ---------------
		
		public static DataTable IDataObjectFormats(IDataObject data)
		{
			DataSet docset = new DataSet("IDataObjectFormatsDataSet");
			DataTable mainTable = docset.Tables.Add("IDataObjectFormats");
			mainTable.Columns.Add("N",typeof(int));
			mainTable.Columns.Add("Format");
			mainTable.Columns.Add("DataType");
			mainTable.Columns.Add("Data",typeof(object));

			// N numbers the formats from 1. It is also the parent key that addDetail's child rows
			// point to.
			int N = 1;
			foreach(string format in data.GetFormats())
			{
				DataRow row = mainTable.NewRow();
				row["N"] = N++;
				row["Format"] = format;
				// The row is added before GetData, so a format whose data cannot be read still
				// appears, marked ERROR.
				mainTable.Rows.Add(row);
				try
				{
					// A null result makes GetType throw; the catch below then records the row as
					// ERROR.
					object data_obj = data.GetData(format);
					row["DataType"] = data_obj.GetType().ToString();
					// For string[] this stores only the type name; the elements go to the detail
					// table built by addDetail.
					if(data_obj.GetType() == typeof(String)
						|| data_obj.GetType() == typeof(String[]))
					{
						row["Data"] = data_obj.ToString();
					}
					else
					if(data_obj.GetType() == typeof(MemoryStream))
					{
						// Stream bytes are decoded as ASCII, so bytes above 127 do not come out as
						// their original characters.
						row["Data"] 
							= System.Text.Encoding.ASCII.GetString(Copy.ToBytes((MemoryStream)data_obj));
					}
					else
					{
						row["Data"] = data_obj;
					}
					addDetail(row,format,data_obj);
				}
				catch(Exception ex)
				{
					row["DataType"] = "ERROR";
					row["Data"] = "ERROR: " + ex.Message;
				}
			}
			return mainTable;
		}
		/// <summary>
		/// Does nothing unless the object is an array. The detail table is named after the format.
		/// </summary>
		private static void addDetail(DataRow parentRow,string tableName, object obj)
		{
			if(obj.GetType().IsSubclassOf(typeof(Array)))
			{
				DataTable detailTable = parentRow.Table.DataSet.Tables.Add(tableName);
				detailTable.Columns.Add("N",typeof(int));
				detailTable.Columns.Add("Data");
				detailTable.Columns.Add("PN",typeof(int));
				// The relation links the parent's N to the child's PN, so a DataSet viewer can
				// navigate from a format to its elements.
				detailTable.ParentRelations.Add(tableName,parentRow.Table.Columns["N"],detailTable.Columns["PN"]);
				int N = 1;
				foreach(object obj2 in (Array)obj)
				{
					DataRow row = detailTable.NewRow();
					row["N"] = N++;
					row["PN"] = parentRow["N"];
					if(obj2.GetType() == typeof(String))
					{
						row["Data"] = obj2.ToString();
					}
					else
					{
						row["Data"] = obj2;
					}
					detailTable.Rows.Add(row);
				}
			}
		}

		#endregion
		#region Any ---------------------

		/// <summary>
		/// Produces comma-separated text: a header line of column names, then one line per row. The
		/// text starts with a line break. Values containing commas are not quoted.
		/// </summary>
		public static string DataTableCurrentValues(DataTable table)
		{
			string values = "";

			string header = "";
			foreach(DataColumn col in table.Columns) header += "," + col.ColumnName;
			values += "\r\n" + header.TrimStart(new char[]{','});

			foreach(DataRow row in table.Rows) values += "\r\n" + DataRowCurrentValues(row);
			return values;
		}
		public static string DataRowCurrentValues(DataRow row)
		{
			string values = "";
			// row[col] reads the Current version, so a deleted row in the table makes this throw.
			foreach(DataColumn col in row.Table.Columns) values += "," + row[col];
			// TrimStart removes every leading comma, so leading empty values vanish as well:
			// values '', 'b' give "b".
			return values.TrimStart(new char[]{','});
		}

		#endregion

		#region Requested -----------------

		/// <summary>
		/// Lists each manifest resource with its location info and its content, as returned by
		/// Do.GetRessource.
		/// </summary>
		public static DataTable Ressources(Assembly assembly)
		{
			DataTable ressources = new DataTable("Ressources");
			ressources.Columns.Add("RessourceName");
			ressources.Columns.Add("FileName");
			ressources.Columns.Add("ReferencedAssembly");
			ressources.Columns.Add("RessourceLocation");
			ressources.Columns.Add("Content");
			string[] names = assembly.GetManifestResourceNames();
			foreach(string name in names)
			{
				DataRow row = ressources.NewRow();
				ManifestResourceInfo mrInfo = assembly.GetManifestResourceInfo(name);
				row["RessourceName"] = name;
				row["FileName"] = mrInfo.FileName;
				row["ReferencedAssembly"] = mrInfo.ReferencedAssembly;
				row["RessourceLocation"] = mrInfo.ResourceLocation;
				row["Content"] = Do.GetRessource(name,true,assembly);
				ressources.Rows.Add(row);
			}
			return ressources;
		}
		#endregion



	}
}
