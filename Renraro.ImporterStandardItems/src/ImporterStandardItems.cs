/*
 * Entry points for importing standard items from an Excel stream or an in-memory DataTable, each
 * with an optional zipped binaries stream. Each source has two overloads. The one taking context
 * and jobId creates a ClassicImportLogger, opens its log scope and awaits the overload taking an
 * ILog. That overload builds a StandardItemsDataTableToPTable for the session and log and hands it
 * the data, settings, invoker, cancellation token and optional statistics.
 */
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterStandardItems;
using Lorviro;
using Lorviro.Dal;
using Renraro.ImporterStandardItems.Statistics;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterStandardItems {
	public static class ImporterStandardItems {
		public static async Task<ImporterStandardItemsResult> ImportFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelFileStream, Stream zippedBinariesFileStream, IImportStandardItemsSettings settings, Invoker invoker, CancellationToken cancellationToken, string context, int? jobId, IStandardItemsStatistics statistics = null) {
			var log = new ClassicImportLogger(sesInfo, settings, DataSourceType.Excel, Api.Import.ImportType.StandardItems, context, jobId);
			// The call is awaited inside the using block so the log scope stays open until the
			// import has finished. Returning the task unawaited would close the scope while the
			// import was still running.
			using (log.BeginLogScope()) {
				ImporterStandardItemsResult result = await ImportFromExcelFileWithBinaries(sesInfo, excelFileStream, zippedBinariesFileStream, settings, invoker, cancellationToken, log, statistics);
				return result;
			}
		}

		public static async Task<ImporterStandardItemsResult> ImportDataTableWithBinaries(ISesInfo sesInfo, DataTable dataTable, Stream zippedBinariesFileStream, IImportStandardItemsSettings settings, Invoker invoker, CancellationToken cancellationToken, string context, int? jobId, IStandardItemsStatistics statistics = null) {
			// The logger is set up exactly as in the Excel-file path, including
			// DataSourceType.Excel.
			var log = new ClassicImportLogger(sesInfo, settings, DataSourceType.Excel, Api.Import.ImportType.StandardItems, context, jobId);
			using (log.BeginLogScope()) {
				ImporterStandardItemsResult result = await ImportDataTableWithBinaries(sesInfo, dataTable, zippedBinariesFileStream, settings, invoker, cancellationToken, log, statistics);
				return result;
			}
		}

		public static Task<ImporterStandardItemsResult> ImportFromExcelFileWithBinaries(ISesInfo sesInfo, Stream excelFileStream, Stream zippedBinariesFileStream, IImportStandardItemsSettings settings, Invoker invoker, CancellationToken cancellationToken, ILog log, IStandardItemsStatistics statistics = null) {
			// A new importer is created per call, so no importer state is shared between imports.
			var importer = new StandardItemsDataTableToPTable(sesInfo, log);
			return importer.ImportExcelFile(excelFileStream, zippedBinariesFileStream, settings, invoker, cancellationToken, statistics);
		}

		public static Task<ImporterStandardItemsResult> ImportDataTableWithBinaries(ISesInfo sesInfo, DataTable dataTable, Stream zippedBinariesFileStream, IImportStandardItemsSettings settings, Invoker invoker, CancellationToken cancellationToken, ILog log, IStandardItemsStatistics statistics = null) {
			var importer = new StandardItemsDataTableToPTable(sesInfo, log);
			return importer.ImportDataTable(dataTable, zippedBinariesFileStream, settings, invoker, cancellationToken, statistics);
		}
	}
}
