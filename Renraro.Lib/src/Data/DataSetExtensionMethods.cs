/*
 * Reads a DateTime column from a DataRow and converts it through the ToDateTimeOffset extension,
 * after validating the row and field name.
 */
using System;
using System.Data;
using Renraro.DateTimeUtil;
using Renraro.Lib.Exceptions;

namespace Renraro.Data
{
	public static class DataSetExtensionMethods
	{
		public static DateTimeOffset DateTimeOffsetField(this DataRow row, string fieldName)
		{
			ArgumentValidation.ThrowIfNull(row, nameof(row));
			ArgumentValidation.ThrowIfNullOrEmpty(fieldName, nameof(fieldName));

			// Field<DateTime> throws on DBNull, since DateTime is not nullable.
			DateTime dateTime = row.Field<DateTime>(fieldName);
			return dateTime.ToDateTimeOffset();
		}
	}
}
