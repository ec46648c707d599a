using System;
using System.Data;
using System.IO;
using Microsoft.Extensions.Logging;
using NativeExcel;
using Renraro.Lib.Exceptions;
using Renraro.Logging;

namespace Renraro.IO
{
    /// <summary>
    /// If changing anything then it has to be tested against these types of Excel files:
    /// - macro-enabled
    /// - only xls/xlsm/xlsx
    /// - v2003 and newer formats
    /// Supports Open XML format (i.e. not encrypted saved as Workbook Template/Macro-Enabled Workbook.)
    /// This class was created because of a need to load both xls/xlsx via same API.
    /// </summary>
    public class PExcelFactory
    {
        private static ILogger<PExcelFactory> _logger = LoggerFactory.Instance.CreateLogger<PExcelFactory>();

        public static IWorkbook CreateWorkbook()
        {
            return Factory.CreateWorkbook();
        }

        /// <summary>
        /// A non-null stream takes precedence, and the path is then ignored.
        /// </summary>
        public static IWorksheet GetWorksheet(string fromFilePath, Stream fileStream = null)
        {
            if (fileStream != null)
                return GetWorksheet(fileStream);

            return GetWorksheet(fromFilePath);
        }

        public static IWorksheet GetWorksheet(string fromFilePath)
        {
            IWorkbook workbook = LoadWorkbookFromFile(fromFilePath);
            // Worksheets are indexed from 1 here, so this is the first sheet; unlike the stream
            // overload, an empty workbook is not checked first.
            return workbook.Worksheets[1];
        }

        public static IWorksheet GetWorksheet(Stream stream)
        {
            IWorkbook workbook = LoadWorkbookFromStream(stream);
            if (workbook.Worksheets.Count == 0) throw new Exception("Could not get first sheet from workbook.");
            return workbook.Worksheets[1];
        }

        /// <summary>
        /// Any failure, including a null or empty path or a missing file, yields null instead of an
        /// exception.
        /// </summary>
        public static IWorkbook TryLoadWorkbookFromFile(string filePath)
        {
            try
            {
                return LoadWorkbookFromFile(filePath);
            }
            catch
            {
                return null;
            }
        }

        public static IWorkbook LoadWorkbookFromFile(string filePath)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(filePath, "filePath");

            // FileShare.ReadWrite lets a file that another program still holds open for writing be
            // read.
            using (FileStream fs = System.IO.File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return loadWorkBookFromStream(fs);
            }
        }

        public static IWorkbook TryLoadWorkbookFromStream(Stream stream)
        {
            try
            {
                return loadWorkBookFromStream(stream);
            }
            catch
            {
                return null;
            }
        }

        public static IWorkbook LoadWorkbookFromStream(Stream stream)
        {
            return loadWorkBookFromStream(stream);
        }

        /// <summary>
        /// NativeExcel is tried first; the DevExpress reader is used only when it returns null or
        /// throws before the fallback.
        /// </summary>
        private static IWorkbook loadWorkBookFromStream(Stream stream)
        {
            ArgumentValidation.ThrowIfNull(stream, "stream");

            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            Exception exc = null;
            try
            {
                _logger.LogDebug("Loading Excel workbook via NativeExcel");
                IWorkbook workBook = NativeExcel.Factory.OpenWorkbook(stream);
                if (workBook != null)
                {
                    _logger.LogDebug("Excel workbook loaded in {Elapsed} msecs.", sw.ElapsedMilliseconds);
                    return workBook;
                }

                // The DevExpress spreadsheet fallback stays out of this build: no served or stand-in
                // DevExpress spreadsheet reader here; the NativeExcel stand-in reads xls and xlsx itself.
#if DEVEXPRESS_SPREADSHEET
                _logger.LogDebug("Could not load Excel workbook via NativeExcel. Using DevExpress.OfficeApi instead");

                // The first reader may have advanced the stream, so the fallback has to start
                // again from byte 0; this needs a seekable stream.
                stream.Seek(0, SeekOrigin.Begin);

                DevExpress.Spreadsheet.Workbook processor = new DevExpress.Spreadsheet.Workbook();
                if (processor.LoadDocument(stream))
                {
                    workBook = NativeExcel.Factory.CreateWorkbook();
                    copyExcelWorkbook(processor, workBook);
                    _logger.LogDebug("Excel workbook loaded in {Elapsed} msecs.", sw.ElapsedMilliseconds);
                    return workBook;
                }
#endif
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to load workbook");
                exc = ex;
            }

            // Reached both when a loader threw and when neither loader returned a workbook; in the
            // second case the inner exception is null.
            throw new NotSupportedException("Could not load Excel workbook.", exc);
        }

#if DEVEXPRESS_SPREADSHEET
        private static void copyExcelWorkbook(DevExpress.Spreadsheet.Workbook from, IWorkbook to)
        {
            foreach (DevExpress.Spreadsheet.Worksheet fromSheet in from.Worksheets)
            {
                // Each source sheet becomes a new sheet added at the end, in source order, keeping
                // its name.
                IWorksheet toSheet = to.Worksheets.Add();
                toSheet.Name = fromSheet.Name;
                copyExcelSheet(fromSheet, toSheet);
            }
        }

        private static void copyExcelSheet(DevExpress.Spreadsheet.Worksheet from,
            IWorksheet to)
        {
            // Only the used data range is copied, so values move across but formatting, formulas
            // and macros do not.
            DevExpress.Spreadsheet.CellRange range = from.GetDataRange();
            // Passing false means the first row is kept as data and is not taken as column
            // headers, so no row is lost.
            DataTable dataTable = DevExpress.Spreadsheet.WorksheetExtensions.CreateDataTable(from, range, false);
            DevExpress.Spreadsheet.Export.DataTableExporter exporter =
                DevExpress.Spreadsheet.WorksheetExtensions.CreateDataTableExporter(from, range, dataTable, false);
            DevExpress.Spreadsheet.Export.DataTableExporterExtensions.Export(exporter);

            IRange dest = to.Range;
            dest.SetDataTable(dataTable, false);
        }
#endif
    }
}
