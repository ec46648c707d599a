/*
 * Registers table mappings on an ADO.NET data adapter so that the positional source names a fill
 * produces (Table, Table1, Table2 and so on) map to the given names in order; the adapter overload
 * validates and forwards to the collection overload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Renraro.Lib.Exceptions;

namespace Renraro.Data
{
	public static class DataReaderExtensionMethods
	{
		public static void AddTableMappings(this IDbDataAdapter dataAdapter, IEnumerable<string> srcTables)
		{
			ArgumentValidation.ThrowIfNull(dataAdapter, nameof(dataAdapter));

			AddTableMappings(dataAdapter.TableMappings, srcTables);
		}

		public static void AddTableMappings(this ITableMappingCollection mappingCollection, IEnumerable<string> srcTables)
		{
			ArgumentValidation.ThrowIfNull(mappingCollection, nameof(mappingCollection));

			if (srcTables == null || !srcTables.Any())
			{
				return;
			}

			int ix = 0;
			foreach (string table in srcTables)
			{
				// Example: {"Orders", "Lines"} adds Table→Orders and Table1→Lines.
				mappingCollection.Add($"Table{(ix == 0 ? "" : ix.ToString())}", table);

				ix++;
			}
		}
	}
}
