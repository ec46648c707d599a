using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Renraro.Data
{
	/// <summary>
	/// SQL text plus its named parameters, applied to a command by the provider in use.
	/// </summary>
	public class SqlBuilder
	{
		public SqlBuilder() : this("", 16) { }
		public SqlBuilder(int capacity) : this("", capacity) { }
		public SqlBuilder(string sql) : this(sql, 16) { }

		public SqlBuilder(string sql, int capacity)
		{
			StringBuilder = new StringBuilder(sql ?? "", Math.Max(capacity, 16));
		}

		public StringBuilder StringBuilder { get; }

		public SqlBuilderParameters Parameters { get; } = new SqlBuilderParameters();

		public SqlBuilder Append(string sql)
		{
			StringBuilder.Append(sql);
			return this;
		}

		public SqlBuilder AppendLine(string sql)
		{
			StringBuilder.AppendLine(sql);
			return this;
		}

		public SqlBuilder AppendFormat(string format, params object[] args)
		{
			StringBuilder.AppendFormat(format, args);
			return this;
		}

		public SqlBuilder AppendLineFormat(string format, params object[] args)
		{
			StringBuilder.AppendFormat(format, args).AppendLine();
			return this;
		}

		/// <summary>
		/// Appends the other builder's text and takes over its parameter objects themselves, so values
		/// read back into this builder are seen through the other one too.
		/// </summary>
		public SqlBuilder AppendSql(SqlBuilder sql)
		{
			StringBuilder.Append(sql.StringBuilder);
			Parameters.items.AddRange(sql.Parameters.items);
			return this;
		}

		public override string ToString() => StringBuilder.ToString();

		public static implicit operator string(SqlBuilder sql) => sql?.ToString();
	}

	public class SqlBuilderParameter
	{
		public SqlBuilderParameter(string name)
		{
			Name = name;
		}

		public string Name { get; }
		public DbType? DbType { get; set; }
		public object Value { get; set; }
	}

	public class SqlBuilderParameters
	{
		internal readonly List<SqlBuilderParameter> items = new List<SqlBuilderParameter>();

		public SqlBuilderParameter Add(string name)
		{
			var p = new SqlBuilderParameter(name);
			items.Add(p);
			return p;
		}

		public SqlBuilderParameter AddWithValue(string name, object value)
		{
			var p = Add(name);
			p.Value = value;
			return p;
		}

		public SqlBuilderParameter AddWithValue(string name, DbType dbType, object value)
		{
			var p = AddWithValue(name, value);
			p.DbType = dbType;
			return p;
		}

		/// <summary>
		/// Creates the provider's parameters; a name without "@" gets one, null goes as DBNull.
		/// </summary>
		public void AddToCommand(IDbCommand command)
		{
			foreach (var p in items)
			{
				var dbParameter = command.CreateParameter();
				dbParameter.ParameterName = commandName(p.Name);
				if (p.DbType.HasValue)
				{
					dbParameter.DbType = p.DbType.Value;
				}
				dbParameter.Value = p.Value ?? DBNull.Value;
				command.Parameters.Add(dbParameter);
			}
		}

		/// <summary>
		/// Copies the values of non-input command parameters back into the matching parameters.
		/// </summary>
		public void ReadCommandParameterValues(IDbCommand command)
		{
			foreach (var p in items)
			{
				string name = commandName(p.Name);
				if (command.Parameters.Contains(name))
				{
					var dbParameter = (IDataParameter)command.Parameters[name];
					if (dbParameter.Direction != ParameterDirection.Input)
					{
						p.Value = dbParameter.Value == DBNull.Value ? null : dbParameter.Value;
					}
				}
			}
		}

		private static string commandName(string name) => name.StartsWith("@") ? name : "@" + name;
	}
}
