/*
 * Wraps the items of a list data source so that named values can be read and written in the same
 * way for any item type. PAnyRowListBase turns the source into an IList and hands out a new
 * PAnyRow for each item. A PAnyRow resolves each name to a PAnyColumn, which it caches per row.
 * The column then reads or writes the item through a component property or, if the type has none
 * by that name, through a string-keyed indexer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Reflection;

using Renraro.Collections;

namespace Renraro.Data
{
	public class PAnyRow
	{
		/// <summary>
		/// Columns are cached by name and filled lazily by GetColumn; the copy constructor does not
		/// share this cache, so a copied row starts empty.
		/// </summary>
		private NameObjectCollection columns = new NameObjectCollection();
		private object iListRow;
		protected PropertyDescriptorCollection properties;

		public PAnyRow()
		{
		}

		public PAnyRow(object iListRow)
		{
			this.iListRow = iListRow;
			properties = TypeDescriptor.GetProperties(iListRow);
		}

		public PAnyRow(PAnyRow anyOtherPAnyRow)
		{
			iListRow = anyOtherPAnyRow.iListRow;
			properties = anyOtherPAnyRow.properties;
		}

		public object IListRow
		{
			set
			{
				iListRow = value;
				properties = TypeDescriptor.GetProperties(iListRow);
			}
			get { return iListRow; }
		}

		public object this[string name]
		{
			set { this[GetColumn(name)] = value; }
			get { return this[GetColumn(name)]; }
		}

		public object this[PAnyColumn column]
		{
			set { column[iListRow] = value; }
			get { return column[iListRow]; }
		}

		#region Misplaced methods

		public PAnyColumn GetColumn(string name)
		{
			var column = columns[name];
			if (column == null)
			{
				// The column is built from the item's runtime type, so cached columns fit only
				// while IListRow holds items of that same type.
				column = new PAnyColumn(iListRow.GetType(), name);
				columns.Add(name, column);
			}
			return (PAnyColumn) column;
		}

		/// <summary>
		/// Returns true when every property is null or DBNull, and also when the item has no
		/// properties.
		/// </summary>
		public bool IsAllNull()
		{
			foreach (PropertyDescriptor pd in properties)
			{
				var v = pd.GetValue(iListRow);
				if (v != null && v != DBNull.Value)
					return false;
			}
			return true;
		}

		#endregion Misplaced methods

		#region Explicit conversion operators

		public static explicit operator DataRow(PAnyRow pAnyRow)
		{
			// A DataRowView is unwrapped to its underlying DataRow; any other item must itself be
			// a DataRow, or the cast throws InvalidCastException.
			if (pAnyRow.iListRow is DataRowView)
				return ((DataRowView) pAnyRow.iListRow).Row;
			return (DataRow) pAnyRow.iListRow;
		}

		public static explicit operator DataRowView(PAnyRow pAnyRow)
		{
			return (DataRowView) pAnyRow.iListRow;
		}

		#endregion Explicit conversion operators
	}

	[Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
	public class PAnyColumn
	{
		private PropertyDescriptor descriptor;

		private PropertyInfo info;
		private string name = "";
		private Type type;

		public PAnyColumn(Type type, string name)
		{
			this.type = type;
			// Descriptors are looked up on the type, not an instance. When none matches, the name
			// is kept, and reads and writes go through the public indexer named Item that takes
			// one string.
			descriptor = TypeDescriptor.GetProperties(type)[name];
			if (descriptor == null)
			{
				this.name = name;
				info = type.GetProperty("Item", new[] {typeof (string)});
			}
		}

		internal object this[object row]
		{
			get { return GetValue(row); }
			set { SetValue(row, value); }
		}

		internal object GetValue(object row)
		{
			if (descriptor != null)
				return descriptor.GetValue(row);
			return info.GetValue(row, new object[] {name});
		}

		internal void SetValue(object row, object value)
		{
			if (descriptor != null)
				descriptor.SetValue(row, value);
			else
				info.SetValue(row, value, new object[] {name});
		}

		public string Name
		{
			get { return descriptor != null ? descriptor.Name : name; }
		}

		public Type PropertyType
		{
			get { return descriptor != null ? descriptor.PropertyType : info.PropertyType; }
		}
	}

	public class PAnyRowListBase
	{
		private IList list;

		public PAnyRowListBase(object dataSource)
		{
			// An IListSource such as a DataTable is replaced by the list it exposes; any other
			// source must itself be an IList.
			if (dataSource is IListSource)
				list = ((IListSource) dataSource).GetList();
			else
				list = (IList) dataSource;
		}

		public PAnyRowListBase(PAnyRowListBase pRowList)
		{
			list = pRowList.list;
		}

		public IList IList
		{
			get { return list; }
			set
			{
				if (list == value) return;
				list = value;
			}
		}

		public int Count
		{
			get { return list.Count; }
		}

		public PAnyRow GetRow(int index)
		{
			return new PAnyRow(list[index]);
		}

		public object[] ToArray(string name)
		{
			var objs = new object[Count];
			if (Count > 0)
			{
				// One column is resolved from the first item's type and reused for every row, so
				// all items must share that type. An empty list yields an empty array.
				var column = new PAnyColumn(IList[0].GetType(), name);
				for (var index = 0; index < Count; index++)
					objs[index] = GetRow(index)[column];
			}
			return objs;
		}

		public static object[] ToArray(object dataSource, string name)
		{
			return new PAnyRowListBase(dataSource).ToArray(name);
		}

		public int[] ToIntArray(string name)
		{
			var ints = new int[Count];
			if (Count > 0)
			{
				var column = new PAnyColumn(IList[0].GetType(), name);
				for (var index = 0; index < Count; index++)
					ints[index] = (int) GetRow(index)[column];
			}
			return ints;
		}

		public static int[] ToIntArray(object dataSource, string name)
		{
			return new PAnyRowListBase(dataSource).ToIntArray(name);
		}
	}

	public class PAnyRowList : PAnyRowListBase
	{
		public PAnyRowList(object dataSource) : base(dataSource)
		{
		}

		public PAnyRowList(PAnyRowListBase anyPRowList) : base(anyPRowList)
		{
		}

		/// <summary>
		/// Each access creates a new PAnyRow, so column caches are not kept between calls.
		/// </summary>
		public PAnyRow this[int index]
		{
			get { return GetRow(index); }
		}
	}
}
