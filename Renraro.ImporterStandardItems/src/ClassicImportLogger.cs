/*
 * Records one standard-items import run in the database through an ImportDbLogger. The constructor
 * opens the run with status Running and a text snapshot of the import settings, and Log forwards
 * each message with its level mapped to the database log type. Complete then sets the final status
 * and cleans up logs, so any warnings it should report must already have been passed to Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Api;
using Renraro.Api.Import;
using Renraro.Api.ImportExportLogger;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterStandardItems;
using Lorviro;
using Lorviro.Api.Import;
using Lorviro.Api.ImportExportLogger;

namespace Renraro.ImporterStandardItems
{
  public class ClassicImportLogger : ILog
  {
    private IImportStandardItemsSettings _settings;
    private ImportDbLogger _importDbLogger;
    /// <summary>
    /// Set by Log the first time a Warning arrives and never cleared; Complete reads it to choose
    /// CompletedWithWarnings.
    /// </summary>
    private bool anyWarnings;

    public ClassicImportLogger(ISesInfo sesInfo, IImportStandardItemsSettings settings, DataSourceType dataSourceType, string context, int? jobId)
    {
      _settings = settings;
      // This must come after the _settings assignment, because getParametersAsDictionary reads
      // that field; the run starts as Running and carries the optional job id.
      _importDbLogger = new ImportDbLogger(sesInfo, ImportType.StandardItems, getParametersAsDictionary(dataSourceType, context), ImportStatus.Running, jobId);
      new Lorviro.Api.Import.ImportLogger(import_LogEvent);
    }

    /// <summary>
    /// Flattens the settings, machine name, source type and context into text pairs stored with the
    /// run; a missing number format becomes "None specified", and a null or empty context becomes
    /// "(Unknown)".
    /// </summary>
    private Dictionary<string, string> getParametersAsDictionary(DataSourceType dataSourceType, string context)
    {
      // Copy settings relevant to populate new run properly
      var settingsAsDictionary = new Dictionary<string, string>
      {
        { "BaseFeatureName", _settings.BaseFeatureName },
        { "KeyColumnName", _settings.KeyColumnName.ToString() },
        { "NewItemHandling", _settings.NewItemHandling.ToString() },
        { "EmptyCellHandling", _settings.EmptyCellHandling.ToString() },
        { "UnknownSelectableValueHandling", _settings.UnknownSelectableValueHandling.ToString() },
        { "MultiValueHandling", _settings.MultiValueHandling.ToString() },
        { "ValidationViolationHandling", _settings.ValidationViolationHandling.ToString() },
        { "BinaryCantRetrieveHandling", _settings.BinaryCantRetrieveHandling.ToString() },
        { "AlreadyExistingBinariesHandling", _settings.AlreadyExistingBinariesHandling.ToString() },
        { "EmptyDataTableHandling", _settings.EmptyDataTableHandling.ToString() },
        { "ReadExistingSelectableValuesHandling", _settings.ReadExistingSelectableValuesHandling.ToString() },
        { "DateFormat", _settings.DateFormat.ToString() },
        { "DecimalSeparator", _settings.NumberFormat == null ? "None specified" : _settings.NumberFormat.DecimalSeparator },
        { "GroupSeparator", _settings.NumberFormat == null ? "None specified" : _settings.NumberFormat.GroupSeparator },
        { "MachineName", System.Environment.MachineName },
        { "DataSourceType", dataSourceType.ToString() },
        { "Context", string.IsNullOrEmpty(context) ? "(Unknown)" : context },
        { Constants.ImporterStandardItemsName, "True" },
      };

      return settingsAsDictionary;
    }

    public void import_LogEvent(Lorviro.Api.Import.ImportLogEventArgs logData)
    {
      // Null event data is dropped without writing anything.
      if (logData == null)
      {
        return;
      }

      _importDbLogger.Log(logData);
    }

    public void Log(int sessionId, LogLevel logLevel, ImportPhase phase, DateTime entryAdded, TimeSpan? duration, string message, System.Exception exception = null)
    {
      // The OR keeps the flag true once set, so Warning followed by Info still leaves it true.
      anyWarnings = anyWarnings || logLevel == LogLevel.Warning;
      // A non-null exception marks the entry as exception data; otherwise it is stored as a plain
      // string.
      ImportExportLogDataType dataType = exception != null ? ImportExportLogDataType.Exception : ImportExportLogDataType.String;

      _importDbLogger.Log(message, logLevelToImportExportLogType(logLevel), dataType, exception);
    }

    private ImportExportLogType logLevelToImportExportLogType(LogLevel logLevel)
    {
      switch (logLevel)
      {
        case LogLevel.Debug:
          return ImportExportLogType.Debug;

        case LogLevel.Info:
          return ImportExportLogType.Info;

        case LogLevel.Warning:
          return ImportExportLogType.Warning;

        case LogLevel.Error:
          return ImportExportLogType.Error;

        // Any level outside the four mapped ones throws, so Log writes nothing for it.
        default:
          throw new Exception("Unknown " + nameof(LogLevel) + " '" + logLevel + "'");
      }
    }

    public void Complete(System.Exception exception)
    {
      // An exception outranks warnings, so a failed run with earlier warnings is still Failed; no
      // exception and no warnings gives Completed.
      ImportStatus importStatus = exception != null ? ImportStatus.Failed :
                  anyWarnings ? ImportStatus.CompletedWithWarnings :
                  ImportStatus.Completed;
      _importDbLogger.UpdateImportStatus(importStatus);
      // Cleanup receives the text names of the three finished statuses, such as "Completed".
      var statuses = new List<ImportStatus>() { ImportStatus.Completed, ImportStatus.CompletedWithWarnings, ImportStatus.Failed }.Select(i => i.ToString()).ToList();
      _importDbLogger.CleanupLogsAfterCompletion(statuses);
    }
  }
}
