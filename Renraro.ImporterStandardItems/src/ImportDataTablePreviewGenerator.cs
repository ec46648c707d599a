/*
 * Builds a bounded preview of an Excel worksheet for the import UI, and formats single cell values
 * and column names for display. GeneratePreview reads column names from the header row and up to
 * maxRowsInPreview data rows from firstDataRow on, both via ExcelToDataTable. It wraps each value
 * in a preview cell and keeps the total row count, so the UI can show how much was left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.CommonImportExport;
using Renraro.ImporterCommon;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ImporterStandardItems {
	public static class ImportDataTablePreviewGenerator {
		public static ImportDataTablePreview GeneratePreview(NativeExcel.IWorksheet worksheet, int? headerRow, int? firstDataRow, int? maxRowsInPreview) {
			ArgumentValidation.ThrowIfNull(worksheet, nameof(worksheet));
			ArgumentValidation.ThrowIfNull(headerRow, nameof(headerRow));
			ArgumentValidation.ThrowIfNegative(headerRow.Value, nameof(headerRow));
			ArgumentValidation.ThrowIfNull(firstDataRow, nameof(firstDataRow));
			ArgumentValidation.ThrowIfNegative(firstDataRow.Value, nameof(firstDataRow));
			// Both rows may be zero, but data must start below the header; equal rows throw.
			if (firstDataRow.Value <= headerRow.Value) { throw new ArgumentException("firstDataRow must be strictly greater than headerRow"); }

			var columnNames = ExcelToDataTable.GetDataTableColumnNames(worksheet, headerRow.Value);
			var previewColums = columnNames.Select(cn => new ImportDataTablePreviewColumn(cn)).ToList();
			List<List<object>> lRows = ExcelToDataTable.GetRows(worksheet, firstDataRow.Value, out var totalNoOfRows, maxRowsInPreview);
			IEnumerable<ImportDataTablePreviewRow> previewRows = lRows.Select(r => new ImportDataTablePreviewRow(previewColums, r.Select(c => new ImportDataTablePreviewCell(c))));
			var result = new ImportDataTablePreview(previewColums, previewRows, totalNoOfRows);
			return result;
		}

		public static string ToDisplayCellValue(object value, int? maxChar = null) {
			if (maxChar.HasValue && maxChar.Value < 1) { throw new ArgumentException($"{nameof(maxChar)} must be strictly greater than {1}"); }

			var tc = TypeCodeUtil.GetTypeCodeFromValue(value);

			string result;

			if (TypeCodeUtil.IsEmptyType(tc))
				result = "";
			else if (TypeCodeUtil.IsNumericType(tc))
				result = ((IFormattable)value).ToString("0.###############", System.Globalization.CultureInfo.InvariantCulture);
			else if (TypeCodeUtil.IsStringType(tc)) {
				result = value.ToString();
				result = result.Replace("\n", "\u21b5"); // replace newlines with 'return' arrow, to visualize that there are newlines
			}
			else if (TypeCodeUtil.IsDateTimeType(tc))
				result = ((DateTime)value).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture).Substring(0, "yyyy-MM-dd".Length);
			else if (TypeCodeUtil.IsBooleanType(tc))
				result = ((bool)value) ? "true" : "false";
			else
				result = "<?>";

			// The cut keeps maxChar - 1 characters plus the ellipsis, so the output is exactly
			// maxChar long: "abcdefgh" with maxChar 5 becomes "abcd…", and maxChar 1 yields just
			// "…".
			if (maxChar.HasValue && result.Length > maxChar) {
				result = result.Substring(0, maxChar.Value - 1) + "\u2026"; // add ellipsis
			}

			return result;
		}

		public static string ToDisplayColumnName(string name) {
			string result = !string.IsNullOrEmpty(name) ? name : "<empty>";
			return result;
		}
	}
}
