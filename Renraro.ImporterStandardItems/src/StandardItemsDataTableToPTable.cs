/*
 * Imports standard items into Renraro from either an Excel stream or a ready DataTable, with an
 * optional zip of binaries. The whole run happens inside one ReadCommitted database transaction.
 * Cells are parsed and pre-validated, binaries are uploaded, an import lock is taken, and the
 * base-item hierarchy is written first. Then two passes run in turn: a Normal pass, and a pass for
 * features that inherit identity from the base feature. Each pass loads existing items into a
 * PTable, applies cell values and config defaults, checks unique values, and writes selectable
 * items, binaries and items. Validation-only modes run the same steps but leave by throwing
 * PValidateRunException, and errors carrying DataTable positions are rewritten to Excel positions
 * before they propagate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renraro.CommonStandardItemsImporterExporter;
using Renraro.ImporterCommon;
using Renraro.ImporterCommon.Statistics;
using Renraro.Model;
using Renraro.Model.Admin;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Lorviro;
using Lorviro.Api;
using Lorviro.Api.Queries;
using Lorviro.Dal;
using Lorviro.Dal.Index;
using Lorviro.Dal.Stats;
using Lorviro.Dal.Update;
using Renraro.Data;
using Renraro.ImporterStandardItems.Statistics;
using Renraro.Model.SupplierPortal;

namespace Renraro.ImporterStandardItems
{
    /// <summary>
    /// Most steps read state that doImport stores in instance fields: settings, converter,
    /// statistics, binary provider, binary usage and column mapping. Every call to ImportExcelFile
    /// or ImportDataTable overwrites those fields, so calls made on the same instance share them.
    /// </summary>
    public class StandardItemsDataTableToPTable : CommonDataTableToPTable
    {
        /// <summary>
        /// Pairs a config with a priority number. applyDefaultValues fills that number with
        /// getDepth, so a config nested deeper in the config tree gets a larger priority.
        /// </summary>
        public class ConfigsWithPriority
        {
            public readonly ICConfig Config;
            public readonly int Priority;

            /// <summary>
            /// This is the feature whose value the config's spec supplies, i.e. the feature that
            /// receives the default. It is not the same as Config.RefFeature, which
            /// applyDefaultValues uses as the condition feature that groups configs.
            /// </summary>
            public ICFeature Feature => Config.Spec.RefFeature;

            public ConfigsWithPriority(ICConfig config, int priority)
            {
                Config = config;
                Priority = priority;
            }

            public override string ToString()
            {
                // A config of priority 2 renders as 2: followed by the spec's text in single
                // quotes.
                string result = string.Format("{0}: '{1}'", Priority, Config.Spec);
                return result;
            }
        }

        /// <summary>
        /// Set by uploadBinariesToRenraro and null before that step. Key parsing, binary conversion
        /// and the binary copy step all read it, so none of them may run before the upload.
        /// </summary>
        private BinaryProvider _binaryProvider;
        /// <summary>
        /// Created fresh for each import. assignBinaryDataToValueSingle registers a new GUID for
        /// every binary it assigns. getSourceAndTargetGuids and writeToDatabase_CopyBinariesAsync
        /// then read those registrations, so all value assignment has to finish before the copy
        /// step.
        /// </summary>
        private BinaryUsageContainer _binaryUsageContainer;
        /// <summary>
        /// Compares a key's stage with its parent's stage in getOrCreateItemFromParentId.
        /// </summary>
        private StageEqualityComparer _stageEqualityComparer;

        /// <summary>
        /// Reads the settings field of the base class through an 'as' cast, so it yields null if
        /// that field holds settings of a different type. Writes go to the same base field, so
        /// base-class code sees the object stored here.
        /// </summary>
        private new IImportStandardItemsSettings _settings
        {
            get => base._settings as IImportStandardItemsSettings;
            set => base._settings = value;
        }

        /// <summary>
        /// Same pattern as _settings: a typed view over the base class statistics field.
        /// </summary>
        private new IStandardItemsStatistics _statistics
        {
            get => base._statistics as IStandardItemsStatistics;
            set => base._statistics = value;
        }

        /// <summary>
        /// Typed view over the base column mapping. It is set once pre-validation has produced the
        /// standard mapping, and the binary provider and value application read it afterwards.
        /// </summary>
        private new StandardColumnMappingContainer _commonColumnMapping
        {
            get => base._commonColumnMapping as StandardColumnMappingContainer;
            set => base._commonColumnMapping = value;
        }


        public StandardItemsDataTableToPTable(ISesInfo sesInfo, ILog log)
            : base(ImportKind.StandardItems, sesInfo, log)
        {
            // Logged with the Initial phase, before any settings exist.
            addToLog(LogLevel.Info, ImportPhase.Initial, "Import started");
        }

        public async Task<ImporterStandardItemsResult> ImportExcelFile(Stream excelFileStream,
            Stream zippedBinariesFileStream, IImportStandardItemsSettings settings, Invoker invoker,
            CancellationToken cancellationToken, IStandardItemsStatistics statistics = null)
        {
            // A null DataTable tells doImport to parse the Excel stream.
            ImporterStandardItemsResult result = await doImport(excelFileStream, null, zippedBinariesFileStream,
                settings, invoker, cancellationToken, statistics);
            return result;
        }

        public async Task<ImporterStandardItemsResult> ImportDataTable(DataTable importDataTable,
            Stream zippedBinariesFileStream, IImportStandardItemsSettings settings, Invoker invoker,
            CancellationToken cancellationToken, IStandardItemsStatistics statistics = null)
        {
            // A null stream tells doImport to use the given DataTable as it is. Row numbers then
            // map through an ExcelRowLookup of kind Regular instead of one built from a sheet.
            ImporterStandardItemsResult result = await doImport(null, importDataTable, zippedBinariesFileStream, settings,
                invoker, cancellationToken, statistics);
            return result;
        }

        private async Task<ImporterStandardItemsResult> doImport(Stream excelFileStream, DataTable dataTable,
            Stream zippedBinariesFileStream, IImportStandardItemsSettings settings, Invoker invoker,
            CancellationToken cancellationToken, IStandardItemsStatistics statistics)
        {
            // Stays null on success and on validation-only runs. complete() receives it to report
            // the outcome.
            Exception exceptionCaught = null;
            // Callers may pass their own statistics collector to read checkpoints afterwards.
            // Otherwise a new one is used for this run only.
            _statistics = statistics ?? new StandardItemsStatistics();

            ImporterStandardItemsResult result = null;

            // Resets base-class state before this run's settings, invoker and token are stored
            // below.
            initialize();

            // This check runs before the try block. A null settings argument therefore throws
            // without reaching complete().
            _settings = settings ?? throw new PImportStdSettingsMustBeInitialized("Importer settings must be initialized");
            _invoker = invoker;
            _cancellationToken = cancellationToken;
            // The converter parses cell text using the date and number formats configured for this
            // import.
            _converter = new StandardItemsTypesConverter(_settings.DateFormat, _settings.NumberFormat);
            _binaryUsageContainer = new BinaryUsageContainer();
            // Per-run helpers: binary usages start empty for every import.
            _stageEqualityComparer = new StageEqualityComparer();

            try
            {
                // The configured command timeout applies to the database work done through this
                // DbUtils.
                using (DbUtils dbu = new DbUtils(_sesInfo.ConnectionStringSettings,
                           new int?(_settings.CommandTimeout)))
                {
                    // Every database step, from the hierarchy update to the final item write, runs
                    // inside this delegate. It uses ReadCommitted isolation under the session's
                    // user id, so later reads see rows written by earlier steps of the same run.
                    await dbu.RunInTransactionPublicAsync(async trans =>
                    {
                        Table tableDal = new Table(_sesInfo, dbu);
                        BinaryDataDb binaryDataDb = new BinaryDataDb(_sesInfo.ConnectionStringSettings);
                        Binaries binaries = new Binaries(_sesInfo);
                        UniqueValues uniqueValues = new UniqueValues(_sesInfo.ConnectionStringSettings);

                        // Only FullImport is meant to keep data. Every other mode logs this note
                        // and later leaves through PValidateRunException.
                        if (_settings.OperatingMode != OperatingMode.FullImport)
                        {
                            addToLog(LogLevel.Info, _importPhase, string.Format(
                                "Note: {0} set to {1}, so no data is imported into Renraro.",
                                nameof(_settings.OperatingMode), _settings.OperatingMode));
                        }

                        // Also fills _excelRowLookup, which the catch blocks below need to
                        // translate DataTable rows and cells into Excel coordinates.
                        DataTable importDataTable = loadAndConvertExcelFile(excelFileStream, dataTable, out _excelRowLookup);
                        try
                        {
                            // Only true under EmptyDataTableHandling.AllowEmpty with zero rows.
                            // The run then returns an empty result before any lock is taken or any
                            // binary is uploaded.
                            if (isDataTableEmptyAndDoSucceed(importDataTable))
                            {
                                result = getEmptyImporterStandardItemsResult();
                                return;
                            }
                            throwIfCancellationRequested();

                            // Validates the table against the mappings and returns the base
                            // feature, the column mapping, key information and the parsed key
                            // values. Most later steps depend on these four outputs.
                            preValidateImportData(importDataTable, _settings.Mappings, out ICFeature baseCFeature,
                                out StandardColumnMappingContainer standardColumnMappingContainer,
                                out KeyInfo keyInfo, out KeyImportValueContainer keyImportValueContainer);
                            // Must be set before uploadBinariesToRenraro, which hands
                            // _commonColumnMapping to the BinaryProvider, and before values are
                            // applied from mapped columns.
                            _commonColumnMapping = standardColumnMappingContainer;

                            // Quick mode stops right after pre-validation. The empty result is
                            // assigned before the throw, so the outer catch can return it to the
                            // caller.
                            if (_settings.OperatingMode == OperatingMode.Quick)
                            {
                                result = getEmptyImporterStandardItemsResult();
                                throw new PValidateRunException(ValidationKind.Quick, "Quick validation completed successfully");
                            }

                            // Every mapped feature and language pair. Later steps filter this list
                            // per pass.
                            List<FeatureNameLanguageExt> allFeatureNameLanguages =
                                _commonColumnMapping.GetAllFeatureNameLanguageExts();

                            // Returns null when no zip stream was supplied.
                            ZipBinaryContainer zipFileContainer = getBinaryContainer(zippedBinariesFileStream);
                            throwIfCancellationRequested();
                            
                            // Binaries are uploaded before the lock is taken. Key parsing in the
                            // hierarchy and value steps resolves binary keys through the provider
                            // stored here.
                            _binaryProvider = await uploadBinariesToRenraro(binaries, binaryDataDb, importDataTable, allFeatureNameLanguages, zipFileContainer, baseCFeature, cancellationToken);

                            {
                            
                                ImportPass importPass = ImportPass.Normal;
                                // Acquired outside the try, so a failed acquire does not trigger a
                                // release. Once it succeeds, the finally below always releases it.
                                ImportSynchronizer importSynchronizer = doAcquireLock();
                                try
                                {
                                    // Built once and reused by both passes when reading selectable
                                    // features.
                                    ItemCountEvaluater itemCountEvaluater = getItemCountEvaluater(trans, tableDal, importDataTable);

                                    // Reads the existing selectable items that the imported values
                                    // refer to. New selectable values receive negative item ids
                                    // here until they are written.
                                    SelectableFeatureContainer selectableParentFeatureContainer =
                                        getSelectableFeatureContainer(itemCountEvaluater,
                                            importDataTable, allFeatureNameLanguages, baseCFeature, trans, tableDal);
                                    throwIfCancellationRequested();

                                    // Stage lookups are resolved against the selectable data read
                                    // above, so this must follow it.
                                    StageContainer stageContainer =
                                        getStageContainer(selectableParentFeatureContainer, keyInfo.StageInfo);
                                    throwIfCancellationRequested();

                                    // Runs before the Normal pass reads existing items, and within
                                    // the same transaction. Items this step creates or moves are
                                    // therefore present in the data read next. The returned ids
                                    // count as inserted items in the final result.
                                    List<int> baseItemIdsInsertedInHierarchyPass = handleBaseItemHierarchy(importDataTable, baseCFeature,
                                        keyInfo,
                                        keyImportValueContainer, stageContainer, trans, tableDal);
                                    throwIfCancellationRequested();

                                    // Normal pass handles values of features which does not inherit identityness from base
                                    IPTable selectFeaturesTable = getImportItemsPTableWithExistingData(allFeatureNameLanguages, baseCFeature, keyInfo,
                                            keyImportValueContainer, trans, tableDal, importPass);
                                    throwIfCancellationRequested();
                                    
                                    // Lookup from key values to item ids in the freshly read
                                    // PTable, used to find or create one row per DataTable row.
                                    ItemHierarchyContainer itemHierarchyContainer = getItemHierarchyForBaseItems(selectFeaturesTable, keyInfo,
                                        baseCFeature, importPass);
                                    throwIfCancellationRequested();

                                    // Both of these are shared with the identity-inheriting pass
                                    // below. Modified values from both passes gather in one
                                    // container, which later feeds the unique checks and the
                                    // remapping of selectable item ids.
                                    ValueModifiedChecker valueModifiedChecker = new ValueModifiedChecker(binaries);

                                    ModifiedItemsContainer modifiedItemsContainer = new ModifiedItemsContainer();
                                    applyImportDataTableToStandardItemsPTable(selectFeaturesTable, importDataTable, keyInfo,
                                        itemHierarchyContainer,
                                        selectableParentFeatureContainer, stageContainer, valueModifiedChecker, modifiedItemsContainer,
                                        importPass);
                                    throwIfCancellationRequested();

                                    // Runs after cell values are applied. Only features that are
                                    // still empty on new rows, or on rows inserted in the
                                    // hierarchy step, receive config defaults.
                                    applyDefaultValues(selectFeaturesTable, baseCFeature, baseItemIdsInsertedInHierarchyPass,
                                        importPass);
                                    throwIfCancellationRequested();

                                    // Duplicates are detected before anything of this pass is
                                    // written.
                                    uniqueValueCheckPTable(selectFeaturesTable, modifiedItemsContainer,
                                        selectableParentFeatureContainer, stageContainer, trans, uniqueValues, importPass);
                                    throwIfCancellationRequested();

                                    List<IPTable> newSelectableItemsPTables =
                                        createPTablesWithNewSelectableItems(selectableParentFeatureContainer, baseCFeature,
                                            importPass);
                                    throwIfCancellationRequested();

                                    // Writes selectables, then binaries, then items, and returns
                                    // the inserted and updated ids together with the selectable id
                                    // map.
                                    NormalPassResult normalPassResult = await writeToDatabase_NormalPassAsync(selectFeaturesTable,
                                        newSelectableItemsPTables, modifiedItemsContainer,
                                        trans, tableDal, binaries, cancellationToken);
                                    
                                    throwIfCancellationRequested();

                                    // Runs only after the Normal pass has been written, so its
                                    // read of existing items includes what that pass stored.
                                    handleIdentityInherentFeatures(itemCountEvaluater, importDataTable, allFeatureNameLanguages,
                                        baseCFeature, keyInfo, keyImportValueContainer,
                                        valueModifiedChecker, modifiedItemsContainer, stageContainer, trans, tableDal, uniqueValues,
                                        out List<int> baseItemIdsInsertedInIdentityInherentFeaturePass, out List<int> baseItemIdsUpdatedInIdentityInherentFeaturePass);
                                    
                                    throwIfCancellationRequested();

                                    // Merges the id lists from all three stages into the reported
                                    // inserted and updated lists.
                                    combineStatistics(baseItemIdsInsertedInHierarchyPass, normalPassResult.ItemsInserted, baseItemIdsInsertedInIdentityInherentFeaturePass,
                                        normalPassResult.ItemsUpdated, baseItemIdsUpdatedInIdentityInherentFeaturePass,
                                        out List<int> baseItemIdsInserted, out List<int> baseItemIdsUpdated);
                                    
                                    // noOfWarnings comes from the base class and counts warnings
                                    // logged during this run.
                                    result = new ImporterStandardItemsResult(_settings.OperatingMode, baseItemIdsInserted,
                                        baseItemIdsUpdated, _binaryProvider.BinaryProviderStats, normalPassResult.SelectableFeatureItemIdMap, noOfWarnings);

                                    // Full and zero validation run every step, including the
                                    // writes, and then throw. The transaction delegate therefore
                                    // ends by exception rather than by a normal return. The result
                                    // is built beforehand so it can still be returned.
                                    if (_settings.OperatingMode == OperatingMode.FullValidate || _settings.OperatingMode == OperatingMode.ZeroValidate)
                                    {
                                        throw new PValidateRunException(ValidationKind.Full, "Full validation completed succesfully.");
                                    }
                                }
                                finally
                                {
                                    // Runs on success, on validation throws and on errors, so the
                                    // lock never outlives this block.
                                    doReleaseLock(importSynchronizer);
                                }
                            }
                        }
                        // Add row/cell information to exceptions of certain types
                        catch (PCommonRowBaseException ex)
                        {
                            // Errors raised while walking the DataTable carry DataTable row
                            // numbers. Each handler fills in the Excel position through
                            // _excelRowLookup and rethrows with throw; so the original stack trace
                            // is kept.
                            ex.ExcelRowNo = _excelRowLookup.GetExcelRowNo(ex.DataTableRowNo);
                            throw;
                        }
                        catch (PCommonTwoRowBaseException ex)
                        {
                            // Two-row errors get both rows translated.
                            ex.ExcelRowNoX = _excelRowLookup.GetExcelRowNo(ex.DataTableRowNoX);
                            ex.ExcelRowNoY = _excelRowLookup.GetExcelRowNo(ex.DataTableRowNoY);
                            throw;
                        }
                        catch (PCommonCellBaseException ex)
                        {
                            // Cell errors are translated column and row together.
                            ex.ExcelCell = _excelRowLookup.ConvertDataTableCellToExcelCell(ex.DataTableCell);
                            throw;
                        }
                        catch (PCommonTwoCellBaseException ex)
                        {
                            // Two-cell errors get both cells translated.
                            ex.ExcelCellX = _excelRowLookup.ConvertDataTableCellToExcelCell(ex.DataTableCellX);
                            ex.ExcelCellY = _excelRowLookup.ConvertDataTableCellToExcelCell(ex.DataTableCellY);
                            throw;
                        }
                    }, System.Data.IsolationLevel.ReadCommitted, _sesInfo.CommonUserInfo.UserId);
                }
            }
            catch (PValidateRunException)
            {
                // A validation run is reported as success: no exception reaches complete(), staged
                // binaries are released, and the prebuilt result is returned.
                exceptionCaught = null;
                releaseBinaryDataInSessionAfterRollback();
            }
            catch (Exception ex)
            {
                exceptionCaught = ex;
                // Staged binaries are released on failure too, before the exception is rethrown to
                // the caller.
                releaseBinaryDataInSessionAfterRollback();
                throw;
            }
            finally
            {
                // Runs once the try is entered, whatever the outcome, to log the final checkpoint
                // and complete the log.
                complete(result, exceptionCaught);
            }

            return result;
        }

        private void releaseBinaryDataInSessionAfterRollback()
        {
            // Nothing is released when _sessionId is 0.
            if (_sessionId == 0)
                return;

            addToLog(LogLevel.Info, ImportPhase.RollbackCleanup, "Import cancelled or failed - releasing staged binaries");
            BinaryDataDb binaryDataDb = new BinaryDataDb(_sesInfo.ConnectionStringSettings);
            // A new BinaryDataDb is made here because this runs outside the transaction delegate
            // that created the earlier one.
            binaryDataDb.ReleaseBinaryDataInSession(_sessionId);
        }

        private static void combineStatistics(List<int> baseItemIdsInsertedInHierarchyPass,
            List<int> baseItemIdsInsertedInNormalPass, List<int> baseItemIdsInsertedInIdentityInherentFeaturePass,
            List<int> baseItemIdsUpdatedInNormalPass, List<int> baseItemIdsUpdatedInIdentityInherentFeaturePass, out List<int> baseItemIdsInserted,
            out List<int> baseItemIdsUpdated)
        {
            // Inserted ids are simply concatenated: normal pass first, then hierarchy step, then
            // identity pass.
            baseItemIdsInserted = new List<int>();
            baseItemIdsInserted.AddRange(baseItemIdsInsertedInNormalPass);
            baseItemIdsInserted.AddRange(baseItemIdsInsertedInHierarchyPass);
            baseItemIdsInserted.AddRange(baseItemIdsInsertedInIdentityInherentFeaturePass);

            DistinctList<int> baseItemIdsUpdatedDistinctList = new DistinctList<int>();
            baseItemIdsUpdatedDistinctList.AddRange(baseItemIdsUpdatedInNormalPass);
            baseItemIdsUpdatedDistinctList.AddRange(baseItemIdsUpdatedInIdentityInherentFeaturePass);
            // An id that was inserted in any stage is reported only as inserted. For example, with
            // inserted [5, 7] and updated [5, 9, 9], the updated list becomes [9].
            baseItemIdsUpdatedDistinctList.RemoveRange(baseItemIdsInserted);

            baseItemIdsUpdated = baseItemIdsUpdatedDistinctList.ToList();
        }

        private ImporterStandardItemsResult getEmptyImporterStandardItemsResult()
        {
            // Every list is empty and the binary stats have zero durations. Only the operating
            // mode reflects the run.
            ImporterStandardItemsResult emptyImporterStandardItemsResult = new ImporterStandardItemsResult(
                _settings.OperatingMode, new List<int>(), new List<int>(),new BinaryProviderStats(new List<IBinaryData>(), TimeSpan.Zero, TimeSpan.Zero), new SelectableFeatureItemIdMap(), 0);
            return emptyImporterStandardItemsResult;
        }

        private StageContainer getStageContainer(SelectableFeatureContainer selectableFeatureContainer,
            StageInfo stageInfo)
        {
            applyImportPhase(ImportPhase.GetExistingStages);
            // Stage items are resolved from the selectable container, and messages go to the log
            // under the current phase.
            StageContainer stageContainer = new StageContainer(_featureCache, selectableFeatureContainer, stageInfo,
                addToLogCurrentPhase);
            addStatsToLog( _statistics.CheckPoint_PrepareForStageImport(stageContainer.NoOfStages));

            return stageContainer;
        }

        /// <summary>
        /// Apply default values from configs
        /// </summary>
        private void applyDefaultValues(IPTable pTable, ICFeature baseCFeature,
            List<int> baseItemIdsInsertedInHierarchyPass, ImportPass importPass)
        {
            if (importPass == ImportPass.Normal)
            {
                applyImportPhase(ImportPhase.ApplyDefaultValuesBeforeImport);
            }

            // Used only to decide whether defaults apply at all and to report a count. The per-row
            // matching below asks the cache again.
            List<ICConfig> iCConfigs = _configsCache.GetMatchingConfigs(baseCFeature.ID, c => c.Spec?.RefFeature != null);
            // Features that other configs' conditions depend on. Setting one of them can change
            // which configs match.
            DistinctList<int> allItemDependentFeatures = _configsCache.GetAllItemDependentFeatures(baseCFeature.ID);

            // With no rows or no configs this step does nothing and logs no checkpoint.
            if (pTable.Rows.Count != 0 && iCConfigs.Count > 0)
            {
                // A null list, as passed by the identity pass, leaves only new rows eligible.
                HashSet<int> idsToDoApplyDefaultValues =
                    new HashSet<int>(baseItemIdsInsertedInHierarchyPass ?? new List<int>());
                // Only rows in focus qualify, and of those only new rows (negative ItemID) or rows
                // inserted in the hierarchy step. With rows -3, 42 and 17, where 42 came from the
                // hierarchy step, rows -3 and 42 are processed and 17 is skipped.
                List<PRow> rowsToDoApplyDefaultValues = pTable.Rows.Where(pRow =>
                    pRow.InFocus && (pRow.ItemID < 0 || idsToDoApplyDefaultValues.Contains(pRow.ItemID))).ToList();

                int defaultValueSetCount = 0;
                foreach (PRow row in rowsToDoApplyDefaultValues)
                {
                    bool redoApplyDefaultValuesDueToFeatureFromSpec;
                    List<ICConfig> matchingConfigs;
                    // The loop repeats for a row whenever a default it just set belongs to an
                    // item-dependent feature, because that value can make further configs match.
                    do
                    {
                        redoApplyDefaultValuesDueToFeatureFromSpec = false;

                        // Configs whose item conditions hold for this row's current values, judged
                        // by itemDependencyPredicate.
                        matchingConfigs = _configsCache.GetMatchingConfigs(baseCFeature.ID,
                            (cf, id) => itemDependencyPredicate(row, cf, id), c => c.Spec != null);

                        if (matchingConfigs.Count > 0)
                        {
                            {
                                // One entry per condition feature. Each gets exactly one winning
                                // config below.
                                DistinctList<IFeatureBase> conditionFeatures = new DistinctList<IFeatureBase>(
                                    matchingConfigs.Select(c => c.RefFeature), new FeatureBaseEqualityComparer());

                                // Returns every matching config for one condition feature, each
                                // paired with its depth as priority.
                                List<ConfigsWithPriority> get(IFeatureBase feature)
                                {
                                    List<ICConfig> configsWithMatchingConditionFeature =
                                        matchingConfigs.Where(c => c.RefFeature.ID == feature.ID).ToList();

                                    List<ConfigsWithPriority> configsWithPriorities = configsWithMatchingConditionFeature
                                        .Select(c => new ConfigsWithPriority(c, getDepth(c)))
                                        .ToList();

                                    return configsWithPriorities;
                                }
                            
                                foreach (IFeatureBase conditionFeature in conditionFeatures)
                                {
                                   
                                    List<ConfigsWithPriority> configsWithPriorities = get(conditionFeature);
                                 
                                    {
                                        // Picks the config with the highest depth. Ties keep the
                                        // earlier config because the test is a strict >. For
                                        // depths [1, 3, 3], the first config of depth 3 wins.
                                        // First() cannot throw here, because every condition
                                        // feature was taken from matchingConfigs.
                                        ConfigsWithPriority firstConfigWithHighestPriority =
                                            configsWithPriorities.Aggregate(configsWithPriorities.First(),
                                                (current, next) => next?.Priority > current.Priority ? next : current);
                                 
                                        IFeature featureToApply = pTable.Columns.FindByID(
                                            firstConfigWithHighestPriority.Feature.ID);
                                        // Defaults only fill empty values. A value that came from
                                        // the import, or that already existed, is never
                                        // overwritten.
                                        if (row.GetValue(featureToApply) == null)
                                        {
                                            // The spec value is cloned so rows do not share one
                                            // value object held by the configs cache.
                                            IValueBase valueToSet =
                                                firstConfigWithHighestPriority.Config.Spec.Value.Clone() as IValueBase;
                                            row.SetValue(valueToSet);
                                            defaultValueSetCount++;
                                            if (allItemDependentFeatures.Any(
                                                   id => id == firstConfigWithHighestPriority.Feature.ID))
                                            {
                                                redoApplyDefaultValuesDueToFeatureFromSpec = true;
                                                // Leaving the foreach at once discards the matches
                                                // computed before this value was set. The do-while
                                                // then recomputes them for the same row.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } while (redoApplyDefaultValuesDueToFeatureFromSpec);
                }

                // Reports the number of candidate configs and the number of defaults actually set,
                // across all rows.
                addStatsToLog(
                    _statistics.CheckPoint_ApplyDefaultValues(iCConfigs.Count, defaultValueSetCount), importPass);
            }
        }

        private bool itemDependencyPredicate(PRow row, ICFeature cFeature, int itemId)
        {
            // Reads without creating a value. A feature the row has no value for therefore gives
            // false rather than a new empty value.
            IFeature feature = row.Table.Columns.FindByID(cFeature.ID);
            IValueBase valueBase = row.GetValue(feature, false);
            // True only when the row's value for the condition feature refers to the given item
            // id.
            bool result = valueBase?.HasItemValue(itemId) == true;
            return result;
        }

        private int getDepth(ICConfig c)
        {
            // A root config (ParentID 0) has depth 1, its child has depth 2, and a grandchild has
            // depth 3. Each level is resolved through the configs cache.
            int result =  c.ParentID == 0 ? 1 : 1 + getDepth(_configsCache.GetById(c.ParentID));
            return result;
        }


        private void handleIdentityInherentFeatures(ItemCountEvaluater itemCountEvaluater, DataTable importDataTable,
            List<FeatureNameLanguageExt> allFeatureNameLanguages, ICFeature baseCFeature, KeyInfo keyInfo,
            KeyImportValueContainer keyImportValueContainer, ValueModifiedChecker valueModifiedChecker,
            ModifiedItemsContainer modifiedItemsContainer, StageContainer stageContainer, IDbTransaction trans,
            ITable tableDal, IUniqueValues uniqueValues, out List<int> baseItemIdsInserted, out List<int> baseItemIdsUpdated)
        {
            applyImportPhase(ImportPhase.OptionalIdentityFeaturesFromBase);
            // All steps below take this pass, which restricts them to features that inherit
            // identity from the base feature.
            ImportPass importPass = ImportPass.IdentityInheritingFromBase;
            bool anyIdentityInherentFeature =
                FeatureNameLanguageUtil.AnyIdentityInherentFeature(allFeatureNameLanguages, _featureCache, baseCFeature);

            // If no mapped feature inherits identity from the base feature, the pass is skipped
            // and empty id lists are returned.
            if (anyIdentityInherentFeature)
            {
                addToLog(LogLevel.Info, ImportPhase.OptionalIdentityFeaturesFromBase, string.Format("Phase {0} starting:", ImportPhase.OptionalIdentityFeaturesFromBase));
                
                // This pass reads its own selectable data, limited to features that inherit
                // identity from the base.
                SelectableFeatureContainer selectableChildFeatureContainer = getSelectableFeatureContainerForFeaturesIdentityInheritingFromBaseFeature(
                    itemCountEvaluater, importDataTable, allFeatureNameLanguages, baseCFeature, trans, tableDal);
                
                // The existing items are read again because the Normal pass has already written
                // its changes in this transaction.
                IPTable standardItemsPTable = getImportItemsPTableWithExistingData(allFeatureNameLanguages, baseCFeature, keyInfo, keyImportValueContainer,
                    trans, tableDal, importPass);

                ItemHierarchyContainer itemHierarchyContainer = getItemHierarchyForBaseItems(standardItemsPTable, keyInfo, baseCFeature, importPass);

                applyImportDataTableToStandardItemsPTable(standardItemsPTable, importDataTable, keyInfo, itemHierarchyContainer,
                    selectableChildFeatureContainer, stageContainer, valueModifiedChecker, modifiedItemsContainer, importPass);
                
                // A null id list means only rows with negative ids, i.e. rows created in this
                // pass, get defaults.
                applyDefaultValues(standardItemsPTable, baseCFeature, null, importPass);
                // In this pass the explicit per-item unique check is skipped. Only newly created
                // selectables are checked.
                uniqueValueCheckPTable(standardItemsPTable, modifiedItemsContainer, selectableChildFeatureContainer,
                    stageContainer, trans, uniqueValues, importPass);
                
                List<IPTable> newSelectableItemsPTables =
                    createPTablesWithNewSelectableItems(selectableChildFeatureContainer, baseCFeature, importPass);

                // Inserted ids for this pass come from the selectable id map entry of the base
                // feature, and updated ids from the item write.
                writeToDatabase_BaseIdentityInherentPass(standardItemsPTable, baseCFeature, newSelectableItemsPTables, modifiedItemsContainer, trans, tableDal, out baseItemIdsInserted, out baseItemIdsUpdated);
                addStatsToLog(_statistics.CheckPoint_CreateAndAssignFeaturesIndentityInheritingFromBase(baseItemIdsInserted.Count, baseItemIdsUpdated.Count));
            }
            else
            {
                // Empty rather than null lists, so combineStatistics can add them directly.
                baseItemIdsInserted = new List<int>();
                baseItemIdsUpdated = new List<int>();
            }
        }

        private SelectableFeatureContainer getSelectableFeatureContainerForFeaturesIdentityInheritingFromBaseFeature(
            ItemCountEvaluater itemCountEvaluater, DataTable importDataTable, List<FeatureNameLanguageExt> allFeatureNameLanguages, ICFeature baseCFeature,
            IDbTransaction trans, ITable tableDal)
        {
            applyImportPhase(ImportPhase.GetCurrentValuesDependingOnOptionalIdentityFeatures);
            // Only the mapped features that inherit identity from the base feature.
            List<FeatureNameLanguageExt> allOptionalIdentityFeatures = FeatureNameLanguageUtil.GetFeaturesInheritingFromBaseFeature(allFeatureNameLanguages, _featureCache, baseCFeature).ToList();
            // The handling settings for ambiguous selectables and validation violations, plus the
            // shared id generator and validation callbacks, are passed so this pass behaves like
            // the Normal pass.
            SelectableFeatureContainer selectableFeatureContainer = getSelectableFeatureContainerForIdentityInherentFeatures(itemCountEvaluater, importDataTable, allOptionalIdentityFeatures, baseCFeature,
                _settings.AmbiguousSelectableValueHandling, _settings.ValidationViolationHandling, _getNextItemId, featureValidateSelectableImportValue, throwValidationFailedMessage, trans, tableDal);

            addStatsToLog(_statistics.CheckPoint_ReadItemsForFeaturesThatInheritsBaseFeature(selectableFeatureContainer.NoOfFeaturesAllItemsRead, selectableFeatureContainer.NoOfFeaturesOnlyAddressedRead, selectableFeatureContainer.NoOfItems, selectableFeatureContainer.NoOfValues), ImportPass.Normal);

            return selectableFeatureContainer;
        }

        private DataTable loadAndConvertExcelFile(Stream excelFileStream, DataTable dataTable, out ExcelRowLookup rowLookup)
        {
            applyImportPhase(ImportPhase.LoadAndConvertExcel);
            DataTable result;

            // A supplied DataTable takes precedence. The stream is only read when no table is
            // given, and it is an error if neither is present.
            if (dataTable == null)
            {
                if (excelFileStream == null)
                    throw new PImportNoExcelOrDataTableSuppliedToImport("No DataTable or Excel-file supplied to import");

                // Header and first data row settings tell the loader where the sheet's data
                // begins. The returned lookup maps table rows back to sheet rows.
                result = ExcelToDataTable.LoadDataTableFromStream(excelFileStream, out rowLookup, new int?(_settings.HeaderRow), new int?(_settings.FirstDataRow));
                addStatsToLog( _statistics.CheckPoint_LoadAndConvertExcelToDataTable(result.Columns.Count, result.Rows.Count));
            }
            else
            {
                // With a ready table there is no sheet, so a Regular lookup is used for the row
                // and cell translations.
                rowLookup = new ExcelRowLookup(MappingKind.Regular);
                result = dataTable;
            }

            return result;
        }

        private ZipBinaryContainer getBinaryContainer(Stream zippedBinariesFileStream)
        {
            applyImportPhase(ImportPhase.UnzipIfAnyZipAttached);
            ZipBinaryContainer result = null;

            // No zip stream means no container. Binary references must then resolve without zip
            // entries.
            if (zippedBinariesFileStream != null)
            {
                result = ZipBinaryContainer.CreateBinaryContainer(Repository.Pdb, zippedBinariesFileStream);
                addStatsToLog( _statistics.CheckPoint_UnzipBinaries(result.NoOfFiles(ZipFileKind.File), result.ZipFileSize,
                    result.NoOfBytes(ZipFileKind.File)));
            }

            return result;
        }

        private ImportSynchronizer doAcquireLock()
        {
            applyImportPhase(ImportPhase.AcquireLock);

            // The synchronizer is given the import kind, session, mode, concurrency mode and
            // token, and decides on its own whether a database lock is needed.
            ImportSynchronizer importSynchronizer = new ImportSynchronizer(_importKind, _sessionId, _settings.OperatingMode, getImportConcurrencyMode(), _sesInfo.ConnectionStringSettings, addToLogCurrentPhase, _cancellationToken);
            
            // The phase start is logged here only when a lock will actually be taken.
            if (importSynchronizer.IsDBLockRequired)
            {
                // Only log phase start here if we are going to lock - otherwise log this where phase information is required
                addToLog(LogLevel.Info, _importPhase, string.Format("Phase {0} started", _importPhase));
            }

            // Always called; the HasDBLock check below shows whether a lock was really held.
            importSynchronizer.AcquireLock();
            if (importSynchronizer.HasDBLock) {
                addStatsToLog(_statistics.CheckPoint_AcquireLock(importSynchronizer.NoOfAttempts, importSynchronizer.MaxNoOfImportsAheadOfMe));
            } else {
                addToLog(LogLevel.Debug, _importPhase, "Import lock not needed");
            }

            return importSynchronizer;
        }

        private ImportConcurrencyMode getImportConcurrencyMode()
        {
            // The concurrency setting comes from the session's settings cache.
            ImportConcurrencySettings importConcurrencySettings = _sesInfo.Cache.Settings.Get<ImportConcurrencySettings>();

            // Each setting value maps one to one to the synchronizer's mode. Any other value
            // throws before a lock is attempted.
            switch (importConcurrencySettings.ImportConcurrencyMode)
            {
                case ImportConcurrencyModeSetting.SingleImport:
                    return ImportConcurrencyMode.SingleImport;
                case ImportConcurrencyModeSetting.ManyImport:
                    return ImportConcurrencyMode.ManyImport;
                default:
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(Model.Admin.ImportConcurrencyModeSetting), importConcurrencySettings.ImportConcurrencyMode));
            }
        }

        private void doReleaseLock(ImportSynchronizer importSynchronizer)
        {
            // The current phase is saved and restored in the finally, so complete() and later
            // errors report the phase that was running rather than ReleaseLock.
            ImportPhase currentImportPhase = _importPhase;
            applyImportPhase(ImportPhase.ReleaseLock);
            try {
                // Nothing is released when no lock was held, e.g. when the synchronizer decided no
                // lock was needed.
                if (importSynchronizer.HasDBLock)
                {
                    importSynchronizer.ReleaseLock();
                    addStatsToLog(_statistics.CheckPoint_ReleaseLock());
                }
            }
            finally
            {
                applyImportPhase(currentImportPhase);
            }
        }

        private void preValidateImportData(DataTable importDataTable, ImportMappings importMappings,
            out ICFeature baseFeature, out StandardColumnMappingContainer standardColumnMapping, out KeyInfo keyInfo,
            out KeyImportValueContainer keyImportValueContainer)
        {
            applyImportPhase(ImportPhase.PreValidateImportedData);
            // Besides the four outputs, this reports how many header columns were covered by
            // mappings, which only feeds the statistics.
            ValidateDataTable.PreValidateImportedData(_cache, _invoker, _commonUserInfo, importDataTable,
                importMappings, _settings, _converter, out baseFeature, out standardColumnMapping,
                out keyInfo, out keyImportValueContainer, out int coveredHeaderColumns);

            addStatsToLog(_statistics.CheckPoint_PreValidateImportedData(importDataTable.Rows.Count,
                importDataTable.Columns.Count,
                coveredHeaderColumns));
        }

        private bool isDataTableEmptyAndDoSucceed(DataTable importDataTable)
        {
            applyImportPhase(ImportPhase.CheckEmptyDataTable);
            bool handleEmptyDataTableAndDoNormalImport;
            // AlwaysDoImport never short-circuits, even for zero rows. AllowEmpty short-circuits
            // with a warning. ThrowException rejects an empty table. An unknown value throws.
            switch (_settings.EmptyDataTableHandling)
            {
                case EmptyDataTableHandling.AlwaysDoImport:
                    handleEmptyDataTableAndDoNormalImport = false;
                    break;
                case EmptyDataTableHandling.AllowEmpty:
                    handleEmptyDataTableAndDoNormalImport = isDataTableEmpty(importDataTable);
                    if (handleEmptyDataTableAndDoNormalImport)
                    {
                        addToLog(LogLevel.Warning, _importPhase, "DataTable supplied is empty!");
                    }
                    break;
                case EmptyDataTableHandling.ThrowException:
                    if (isDataTableEmpty(importDataTable))
                    {
                        throw new PImportNoRowsToImport("DataTable supplied is empty!");
                    }
                    handleEmptyDataTableAndDoNormalImport = false;
                    break;
                default:
                    throw new Exception(String.Format("Unknown {0} '{1}'", nameof(EmptyDataTableHandling), _settings.EmptyDataTableHandling));
            }
            return handleEmptyDataTableAndDoNormalImport;

        }

        private bool isDataTableEmpty(DataTable importDataTable)
        {
            bool isDataTableEmpty = importDataTable.Rows.Count == 0;
            return isDataTableEmpty;
        }
        
        private List<int> handleBaseItemHierarchy(DataTable importDataTable, ICFeature baseFeature, KeyInfo keyInfo,
            KeyImportValueContainer keyImportValueContainer, StageContainer stageContainer, IDbTransaction trans,
            ITable tableDal)
        {
            applyImportPhase(ImportPhase.UpdateBaseItemHierarchy);
            List<int> changedItemIdsDuringHierarchyOperations = new List<int>();
            // The hierarchy step is skipped entirely unless anyChangesToHierarchy finds parent
            // designators, new items allowed and at least one key.
            if (anyChangesToHierarchy(keyInfo, keyImportValueContainer, trans, tableDal, out IPTable pTableWithHierarchy))
            {
                // The parent ordering container is built only when a parent column exists.
                // Otherwise null is passed and getOrderedRows never touches it.
                ParentKeyOrdererContainer parentKeyOrdererContainer = keyInfo.ParentInfo.HasParent? buildParentKeyOrdererContainer(keyImportValueContainer, keyInfo) : null;
                ItemHierarchyContainer itemHierarchyContainer = getItemHierarchyContainer(pTableWithHierarchy, keyInfo, baseFeature);
                // Applies parent creation and moves to the PTable in memory. Nothing reaches the
                // database before the Update call below.
                applyChangesToHierarchy(importDataTable, keyInfo, pTableWithHierarchy, itemHierarchyContainer,
                    stageContainer, parentKeyOrdererContainer);
                // Unique key values are checked before the hierarchy changes are written.
                uniqueCheckBaseItemHierarchy(keyInfo, keyImportValueContainer, stageContainer, trans, pTableWithHierarchy);
                // Writes the hierarchy PTable inside the import transaction. The ItemIdMap links
                // the temporary ids of new rows to the ids the database assigned.
                tableDal.Update(pTableWithHierarchy, out ItemIdMap itemIdMap, out TableQueryStats updateStats, trans);
                changedItemIdsDuringHierarchyOperations.AddRange(itemIdMap.GetResolvedIds());
                TableQueryStatsSummary updateStatsSummary = new TableQueryStatsSummary(updateStats);
                // The checkpoint is logged only if the update actually changed something.
                if (updateStatsSummary.IsAnythingChanged())
                {
                    addStatsToLog(_statistics.CheckPoint_UpdateItemHierarchy(updateStatsSummary));
                }
            }

            return changedItemIdsDuringHierarchyOperations;
        }

        private void uniqueCheckBaseItemHierarchy(KeyInfo keyInfo, KeyImportValueContainer keyImportValueContainer,
            StageContainer stageContainer, IDbTransaction trans, IPTable pTableWithHierarchy)
        {
            // Only a string key feature marked for unique values is checked. Other keys skip the
            // check.
            IFeature cFeature = pTableWithHierarchy.Columns.FindByNameOrID(keyInfo.FeatureNameLanguageExt.Name);
            if (cFeature != null && cFeature.UniqueValues && cFeature?.DataType == DataType.String)
            {
                ModifiedItemsContainer modifiedItemsContainer = new ModifiedItemsContainer();
                // Only rows changed by the hierarchy step are checked, not the whole fetched
                // table.
                PTable modifiedPTable = pTableWithHierarchy.GetChanges() as PTable;
                foreach (PRow pRow in modifiedPTable.Rows)
                {
                    ValueSingle matchingValueSingle = null;
                    if (pRow.FeatureValue is ValueSingle valueSingle)
                    {
                        matchingValueSingle = valueSingle;
                    }
                    else if (pRow.FeatureValue is ValueSingleVariant valueSingleVariant)
                    {
                        // For localizable keys, the key's configured language picks the value to
                        // check.
                        matchingValueSingle = valueSingleVariant.Get(keyInfo.FeatureNameLanguageExt.Language);
                    }

                    if (matchingValueSingle != null)
                    {
                        // Finds the import value whose string equals the row's value, so an error
                        // can point at the cell it came from. The comparison is exact and
                        // case-sensitive.
                        ImportValue keyImportValue = keyImportValueContainer.GetAllKeyPathElements().FirstOrDefault(c => c.String == matchingValueSingle.String);
                        Stage stage = stageContainer.HasStageFeature && stageContainer.ContainsItemId(pRow.ItemID) ? stageContainer.GetStageById(pRow.ItemID) : null;
                        // If no import value matches, the error points at cell (1, 1).
                        modifiedItemsContainer.AddModifiedValueSingleToItem(pRow.ItemID, stage, keyInfo.FeatureNameLanguageExt, matchingValueSingle, keyImportValue?.Cell ?? new Cell(1, 1, CellKind.Coordinate));
                    }
                }

                uniqueCheckExplicitsOnStandardItemsPTable(pTableWithHierarchy, modifiedItemsContainer, stageContainer,
                    trans, _sesInfo.DAL.UniqueValues);
            }
        }

        private ItemHierarchyContainer getItemHierarchyContainer(IPTable pTable, KeyInfo keyInfo, ICFeature baseFeature)
        {
            // Key values are matched ignoring case. For example, Hammer and hammer resolve to the
            // same node, and any matching node may be used.
            ItemHierarchyContainer itemHierarchyContainer = new ItemHierarchyContainer(keyInfo, new ImportValueEqualityComparer(baseFeature.DataType, StringComparison.OrdinalIgnoreCase, HierarchyBehaviorCompare.AllowAnyMatch));
            itemHierarchyContainer.FillFromPTable(pTable);
            return itemHierarchyContainer;
        }

        private bool anyChangesToHierarchy(KeyInfo keyInfo, KeyImportValueContainer keyImportValueContainer,
            IDbTransaction trans,  ITable tableDal, out IPTable pTableWithHierarchy)
        {
            // We only update the hierarchy if we have a parent designator and we do not just create new items.
            if (keyInfo.ParentInfo.HasAnyParentDesignator && _settings.NewItemHandling != NewItemHandling.IgnoreNew && keyImportValueContainer.KeyCount > 0)
            {
                // Every key path element from the import is queried, so items that only appear as
                // parents in paths are loaded too.
                List<ImportValue> keys = keyImportValueContainer.GetAllKeyPathElements();
                // Parent ids are only added to the query when a ParentId designator is used.
                IEnumerable<int> parentIds = keyInfo.ParentInfo.HasParentId ? keyImportValueContainer.GetAllParentIds() : null;
                pTableWithHierarchy = getPTableHierarchy(keyInfo, keys, parentIds, trans, tableDal);
                return true;
            }

            pTableWithHierarchy = null;
            return false;
        }

        private void applyChangesToHierarchy(DataTable importDataTable, KeyInfo keyInfo, IPTable pTableWithHierarchy, ItemHierarchyContainer itemHierarchyContainer, StageContainer stageContainer, ParentKeyOrdererContainer parentKeyOrdererContainer)
        {
            // Keys given as item ids never go through hierarchy changes. Reaching this point with
            // one is rejected as an internal error.
            if (keyInfo.HasIdDesignator)
            {
                throw new PImportInternalColumnException(String.Format("Method {0} should never be called when KeyFeature has {1}.", nameof(applyChangesToHierarchy), nameof(CommonImportExportConstants.IdDesignator)), keyInfo.ColumnIndex + 1);
            }

            // Maps each DataRow to its zero-based position. Even after reordering, messages still
            // name the row's original position, e.g. index 4 gives row 5.
            Dictionary<DataRow, int> rowIndexMap = importDataTable.AsEnumerable().Select((row, index) => new { row, index }).ToDictionary(x => x.row, x => x.index);

            // Processing order matters: sorting by the parent order lets later rows refer to items
            // created by earlier rows.
            List<DataRow> orderedRows = getOrderedRows(importDataTable, keyInfo, parentKeyOrdererContainer, rowIndexMap);

            NegativeItemIdGenerator itemIdGenerator = new NegativeItemIdGenerator();
            pTableWithHierarchy.BeginUpdate();
            try
            {
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (DataRow dataRow in orderedRows)
                {
                    // One-based DataTable row number. The catch blocks in doImport later turn it
                    // into an Excel row.
                    int excelRowNo = rowIndexMap[dataRow] + 1;
                    StandardItemsKey key = StandardItemsKeyHelper.GetKeyAsStandardItemsKeyFromDataRow(dataRow, keyInfo, _converter,  excelRowNo, _binaryProvider);

                    // Rows with both a from and a to parent are moves. Rows with one parent
                    // designator are get-or-create lookups.
                    if (keyInfo.HasTwoParentDesignators)
                    {
                        // Here a base will exist if FromParentId/FromParent and another base will exist if ParentDesignator/ParentIdDesignator.
                        applyChangesToHierarchy_TwoParentDesignators(dataRow, keyInfo, key, pTableWithHierarchy, itemHierarchyContainer, stageContainer, excelRowNo);
                    }
                    else
                    {
                        applyChangesToHierarchy_OneParentDesignator(dataRow, keyInfo, key, pTableWithHierarchy, itemHierarchyContainer, stageContainer, excelRowNo);
                    }
                }
            }
            finally
            {
                // EndUpdate runs even when a row throws, so the PTable never stays in update mode.
                pTableWithHierarchy.EndUpdate();
            }


        }

        private void applyChangesToHierarchy_TwoParentDesignators(DataRow dataRow, KeyInfo keyInfo, StandardItemsKey key,
            IPTable pTableWithHierarchy, ItemHierarchyContainer itemHierarchyContainer, StageContainer stageContainer,
            int rowIndex)
        {
            IFeature baseCFeature = getBaseCFeature(pTableWithHierarchy);
            // Columns are one-based in cells: key column index 0 becomes column 1.
            Cell cellHoldingKey = new Cell(keyInfo.ColumnIndex + 1, rowIndex, CellKind.Coordinate);
            // Only ParentDesignator (path) is accepted for moves. Any other kind throws.
            switch (keyInfo.ParentInfo.ParentDesignatorKind)
            {
                case ParentDesignatorKind.None:
                    throw new PImportInternalException(String.Format("{0} may not be {1} when applying changes to hiearchy",  nameof(ParentDesignatorKind), ParentDesignatorKind.None));
                case ParentDesignatorKind.ParentDesignator:
                    ImportValue fromParentPathImportValue = StandardItemsKeyHelper.GetParentPathFromDataRow(dataRow, keyInfo, ParentFromOrToKind.FromParent, _converter,  rowIndex);
                    ImportValue toParentPathImportValue = StandardItemsKeyHelper.GetParentPathFromDataRow(dataRow, keyInfo, ParentFromOrToKind.ToParent, _converter,  rowIndex);
                    // Moves the item from its old parent path to the new one, creating missing
                    // elements along the new path.
                    moveItemToNewPath(pTableWithHierarchy, baseCFeature, keyInfo, key, fromParentPathImportValue, toParentPathImportValue, itemHierarchyContainer, stageContainer, cellHoldingKey);
                    break;
                default:
                    throw new PImportInternalException(String.Format("Error getting Parent-information. Unknown {0} '{1}'", nameof(ParentDesignatorKind), keyInfo.ParentInfo.ParentDesignatorKind));
            }
        }

        private void applyChangesToHierarchy_OneParentDesignator(DataRow dataRow, KeyInfo keyInfo, StandardItemsKey key, IPTable pTableWithHierarchy, ItemHierarchyContainer itemHierarchyContainer, StageContainer stageContainer, int rowIndex)
        {
            IFeature baseCFeature = getBaseCFeature(pTableWithHierarchy);
            Cell cellHoldingKey = new Cell(keyInfo.ColumnIndex + 1, rowIndex, CellKind.Coordinate);
            switch (keyInfo.ParentInfo.ParentDesignatorKind)
            {
                case ParentDesignatorKind.None:
                    throw new PImportInternalException(String.Format("{0} may not be {1} when applying changes to hiearchy", nameof(ParentDesignatorKind), ParentDesignatorKind.None));
                case ParentDesignatorKind.ParentDesignator:
                    
                    ImportValue parentPathImportValue = StandardItemsKeyHelper.GetParentPathFromDataRow(dataRow, keyInfo, ParentFromOrToKind.FromParent, _converter,  rowIndex);
                    // A row without a parent path is left out of this step.
                    if (parentPathImportValue != null)
                    {
                        getOrCreateItemFromParentPath(pTableWithHierarchy, baseCFeature, keyInfo, key, parentPathImportValue, itemHierarchyContainer, stageContainer, cellHoldingKey);
                    }

                    break;
                case ParentDesignatorKind.ParentIdDesignator:
                    ImportValue parentImportValue = StandardItemsKeyHelper.GetParentFromDataRow(dataRow, keyInfo, ParentFromOrToKind.FromParent, _converter,  rowIndex);
                    // A row without a parent value is left out of this step.
                    if (parentImportValue != null)
                    {
                        getOrCreateItemFromParent(pTableWithHierarchy, baseCFeature, keyInfo, key, parentImportValue, itemHierarchyContainer, stageContainer, cellHoldingKey);
                    }

                    break;
                case ParentDesignatorKind.ParentIdDesignatorDesignator:
                    ImportValue parentIdImportValue = StandardItemsKeyHelper.GetParentIdFromDataRow(dataRow, keyInfo, ParentFromOrToKind.FromParent, _converter, rowIndex);
                    // A row without a parent id is left out of this step.
                    if (parentIdImportValue != null)
                    {
                        getOrCreateItemFromParentId(pTableWithHierarchy, baseCFeature, keyInfo, key, parentIdImportValue, itemHierarchyContainer, stageContainer, cellHoldingKey);
                    }

                    break;
                default:
                    throw new PImportInternalException(String.Format("Error getting Parent-information. Unknown {0} '{1}'", nameof(ParentDesignatorKind), keyInfo.ParentInfo.ParentDesignatorKind));
            }
        }

        private List<DataRow> getOrderedRows(DataTable importDataTable, KeyInfo keyInfo,
            ParentKeyOrdererContainer parentKeyOrdererContainer, Dictionary<DataRow, int> rowIndexMap)
        {
            // Computes a row's sort key from its parent and key pair through
            // parentKeyOrdererContainer.
            Func<DataRow, int> getOrderFromRow = (DataRow r) =>
            {
                int excelRowNo = rowIndexMap[r] + 1;
                StandardItemsKey key = StandardItemsKeyHelper.GetKeyAsStandardItemsKeyFromDataRow(r, keyInfo, _converter,
                    excelRowNo, _binaryProvider);

                ImportValue parentImportValue = StandardItemsKeyHelper.GetParentFromDataRow(r, keyInfo,  ParentFromOrToKind.FromParent, _converter, excelRowNo);
                ParentKeyImportValuePair parentKeyImportValuePair = new ParentKeyImportValuePair(parentImportValue, key.ImportValue);

                int order = parentKeyOrdererContainer.GetOrder(parentKeyImportValuePair);
                return order;
            };

            
            // Enumerable.OrderBy is stable, so rows with equal order keep their file order.
            // Without a parent column the file order is kept unchanged.
            var orderedRows = keyInfo.ParentInfo.HasParent
                ? importDataTable.AsEnumerable().OrderBy(r => getOrderFromRow(r))
                : importDataTable.AsEnumerable();
            
            return orderedRows.ToList();
        }

        private ParentKeyOrdererContainer buildParentKeyOrdererContainer(KeyImportValueContainer keyImportValueContainer, KeyInfo keyInfo)
        {
            // Calling this without a parent designator is treated as an internal error.
            if (!keyInfo.ParentInfo.HasParent)
            {
                throw new PImportInternalException("No need to call buildParentKeyOrdererContainer since no " + CommonImportExportConstants.ParentDesignator + " is specified in import");
            }

            List<ParentKeyImportValuePair> parentKeyImportValues = new List<ParentKeyImportValuePair>();

            
            int coveredRows = 1;
            foreach (ImportValue importValue in keyImportValueContainer.GetAllKeys())
            {
                ParentKeyImportValuePair parentKeyImportValuePair;
                // Each key's hierarchy must have one or two elements. Hammer alone gives the pair
                // (null, Hammer); Tools then Hammer gives the pair (Tools, Hammer). A
                // three-element key throws.
                if (importValue.Hierarchy.Count !=2 )
                {
                    if (importValue.Hierarchy.Count != 1)
                    {
                        throw new PImportInternalException("When using Parent a key must have either 1 or 2 path-elements. " + String.Format("Found one having {0}", importValue.Hierarchy.Count));
                    }
                    
                    parentKeyImportValuePair = new ParentKeyImportValuePair(null, importValue.Hierarchy.First());
                }
                else
                {
                    parentKeyImportValuePair = new ParentKeyImportValuePair(importValue.Hierarchy.First(),
                        importValue.Hierarchy.Skip(1).First());
                }
                parentKeyImportValues.Add(parentKeyImportValuePair);
                ++coveredRows;
            }

            // The container derives row order from all collected pairs together with the key
            // information.
            ParentKeyOrdererContainer parentKeyOrdererContainer = new ParentKeyOrdererContainer(parentKeyImportValues, keyInfo);
            
            return parentKeyOrdererContainer;
        }

        // ParentDesignator not allowed
        private int? getOrCreateItemIfNoParentDesignator(IPTable pTable, IFeature baseFeature, KeyInfo keyInfo,
            StandardItemsKey key, ItemHierarchyContainer itemHierarchyContainer, StageContainer stageContainer,
            Cell cellHoldingKey)
        {
            // Only NewItemHandling decides whether a key with no match creates an item, is
            // skipped, or throws.
            try
            {
                
                ImportValue keyImportValue = key.ImportValue;
                
                switch (_settings.NewItemHandling)
                {
                    case NewItemHandling.CreateNew:
                        // The delegate runs only when the key has no match. It takes the next item
                        // id, adds the row, and returns that id for the hierarchy container to
                        // record.
                        return itemHierarchyContainer.GetOrCreateItemIdForKey(key.ImportValue,
                            delegate(int parentId, ImportValue importValue) {
                                int nextId = _getNextItemId();
                                createNewItemAndAssignParentAndBrand(pTable, baseFeature, nextId, parentId, importValue,
                                    keyInfo, stageContainer, cellHoldingKey, key);
                                return nextId;
                            });

                    case NewItemHandling.IgnoreNew:
                        // Returns null for an unknown key. The caller then skips the row.
                        int? itemId = itemHierarchyContainer.GetItemIdForKeyIfExists(keyImportValue);
                        return itemId;

                    case NewItemHandling.ThrowException:
                        itemId = itemHierarchyContainer.GetItemIdForKeyIfExists(keyImportValue);
                        if (itemId == null)
                        {
                            string message = string.Format("There is no item of type {0} in Renraro with key {1}.",
                                baseFeature.Name, key.ImportValue);
                            throw new PImportKeyWasNotFoundInRenraro(message, cellHoldingKey);
                        }

                        return itemId;
                    default:
                        throw new Exception(String.Format("Unknown {0} '{1}'", nameof(NewItemHandling),
                            _settings.NewItemHandling));
                }
            }
            catch (PImportDuplicatePathElementInDatabaseInternal ex)
            {
                // A database holding several items with the same key makes the lookup ambiguous.
                // The internal exception is turned into one that carries the key cell and the
                // duplicate count.
                string message = string.Format("The key {0} is ambiguous in Renraro database. {1} items share that key",
                    key, ex.DuplicateCount);
                throw new PImportDuplicateKeyInDatabase(message, key, ex.PathImportValue, ex.DuplicateImportValue,
                    ex.DuplicateCount, cellHoldingKey);
            }
        }

        private int? getOrCreateItemFromParentPath(IPTable pTable, IFeature baseFeature, KeyInfo keyInfo,
            StandardItemsKey key, ImportValue parentPathImportValue, ItemHierarchyContainer itemHierarchyContainer,
            StageContainer stageContainer, Cell cellHoldingKey)
        {
            // Appends the key to its parent path. For a parent path Tools, Hand and key Hammer,
            // the full path is Tools, Hand, Hammer.
            ImportValue fullImportValue =
                StandardItemsKeyHelper.AddPathElementToHierarchicalImportValue(parentPathImportValue, key.ImportValue);

            try
            {
                switch (_settings.NewItemHandling)
                {
                    case NewItemHandling.CreateNew:
                        // Missing elements along the full path are created through the delegate,
                        // parents before children. Each new element gets a Normal tree node so
                        // later rows can find it.
                        int? itemId = itemHierarchyContainer.GetOrCreateItemIdForFullPath(fullImportValue,
                            delegate(int parentId, ImportValue importValue, ImportValueEqualityComparer comparer) {
                                int nextId = _getNextItemId();
                                createNewItemAndAssignParentAndBrand(pTable, baseFeature, nextId, parentId, importValue,
                                    keyInfo, stageContainer, cellHoldingKey, key);
                                ItemHierarchyTreeNode node = new ItemHierarchyTreeNode(nextId, parentId, importValue,
                                    comparer, NodeKind.Normal);
                                return node;
                            });
                        return itemId;
                    
                    case NewItemHandling.IgnoreNew:
                        itemId = itemHierarchyContainer.GetItemIdForFullPathIfExists(fullImportValue);
                        return itemId;

                    case NewItemHandling.ThrowException:
                        itemId = itemHierarchyContainer.GetItemIdForFullPathIfExists(fullImportValue);
                        if (itemId == null)
                        {
                            string message = string.Format("The key {0} was not found in Renraro.", fullImportValue);
                            throw new PImportKeyWasNotFoundInRenraro(message, cellHoldingKey);
                        }

                        return itemId;
                    default:
                        throw new Exception(String.Format("Unknown {0} '{1}'", nameof(NewItemHandling),
                            _settings.NewItemHandling));
                }
            }
            catch (PImportDuplicatePathElementInDatabaseInternal ex)
            {
                // Duplicates found while walking the path keep the container's base message but
                // gain the key cell.
                throw new PImportDuplicateKeyInDatabase(ex.BaseMessage, key, ex.PathImportValue,
                    ex.DuplicateImportValue, ex.DuplicateCount, cellHoldingKey);
            }
        }

        private void moveItemToNewPath(IPTable pTable, IFeature baseFeature, KeyInfo keyInfo, StandardItemsKey key,
            ImportValue parentPathImportValue, ImportValue toParentPathImportValue,
            ItemHierarchyContainer itemHierarchyContainer, StageContainer stageContainer,
            Cell cellHoldingKey)
        {
            try
            {
                // Called for each missing element of the destination path. It adds the row and
                // returns its tree node.
                CreateRowAndReturnNodeDelegate createRowWithParentIdDelegate = delegate(int parentId, ImportValue importValue,
                    ImportValueEqualityComparer comparer) {
                    int nextId = _getNextItemId();
                    createNewItemAndAssignParentAndBrand(pTable, baseFeature, nextId, parentId, importValue, keyInfo,
                        stageContainer, cellHoldingKey, key);
                    ItemHierarchyTreeNode node = new ItemHierarchyTreeNode(nextId, parentId, importValue, comparer,
                        NodeKind.Normal);
                    return node;
                };

                // Called when an existing item only needs a new parent. The new parent is also
                // marked Virtual.
                AssignNewParentIdToItemDelegate assignNewParentIdToItemDelegate = (int itemId, int newParentId) =>
                {
                    updateParentIdAndAssignBrand(pTable, itemId, newParentId, cellHoldingKey);
                };
                
                // The container resolves the item under the old path and re-parents it under the
                // new one, using the two delegates above.
                itemHierarchyContainer.MoveItemToNewPath(key.ImportValue, parentPathImportValue, toParentPathImportValue,
                    createRowWithParentIdDelegate, assignNewParentIdToItemDelegate);
            }
            catch (PImportDuplicatePathElementInDatabaseInternal ex)
            {
                throw new PImportDuplicateKeyInDatabase(ex.BaseMessage, key, ex.PathImportValue,
                    ex.DuplicateImportValue, ex.DuplicateCount, cellHoldingKey);
            }
        }

        private int? getOrCreateItemFromParent(IPTable pTable, IFeature baseFeature, KeyInfo keyInfo, StandardItemsKey key,
            ImportValue parentImportValue, ItemHierarchyContainer itemHierarchyContainer, StageContainer stageContainer, Cell cellHoldingKey)
        {
            try
            {
                switch (_settings.NewItemHandling)
                {
                    case NewItemHandling.CreateNew:
                        // The combined parent value and key identify the item. The delegate
                        // creates it under the resolved parent when it is missing.
                        return itemHierarchyContainer.GetOrCreateItemIdForParentAndKey(parentImportValue, key.ImportValue,
                            delegate(int parentId, ImportValue importValue, ImportValueEqualityComparer comparer) {
                                int nextId = _getNextItemId();
                                createNewItemAndAssignParentAndBrand(pTable, baseFeature, nextId, parentId, importValue,
                                    keyInfo, stageContainer, cellHoldingKey, key);
                                ItemHierarchyTreeNode node = new ItemHierarchyTreeNode(nextId, parentId, importValue,
                                    comparer, NodeKind.Normal);
                                return node;
                            });
                    
                    case NewItemHandling.IgnoreNew:
                        return itemHierarchyContainer.GetItemIdForForParentAndKeyIfExists(parentImportValue, key.ImportValue);

                    case NewItemHandling.ThrowException:
                        int? itemId = itemHierarchyContainer.GetItemIdForForParentAndKeyIfExists(parentImportValue, key.ImportValue);
                        if (itemId == null)
                        {
                            // The parent cell lies in the parent designator column of the same
                            // row.
                            Cell parentCell = new Cell(keyInfo.ParentInfo.ParentDesignatorColumnIndex + 1, cellHoldingKey.RowNo,
                                CellKind.Coordinate);
                            string message;
                            // The message depends on whether the row supplied a parent at all.
                            if (parentImportValue != null)
                            {
                                message = "The combined key consisting of Parent "
                                             + parentImportValue.ToDisplay(Quotes.SingleQuotedIfString) + " and key " + key.ImportValue
                                                 .ToDisplay(Quotes.SingleQuotedIfString) +
                                             " does not exist in Renraro";
                            }
                            else
                            {
                                message = "For this row, no parent was supplied. The key " + key.ImportValue.ToDisplay(Quotes.SingleQuotedIfString) +
                                          " does not exist in Renraro.";
                            }

                            throw new PImportCombinedParentKeyWasNotFoundInRenraro(message,key.ImportValue, parentImportValue ,cellHoldingKey, parentCell);
                        }

                        return itemId;
                    default:
                        throw new Exception(String.Format("Unknown {0} '{1}'", nameof(NewItemHandling),
                            _settings.NewItemHandling));
                }
            }
            catch (PImportParentAndKeyDuplicateValueInternal ex)
            {
                // A parent and key combination that matches several items is reported with both
                // the key cell and the parent cell.
                Cell parentCell = new Cell(keyInfo.ParentInfo.ParentDesignatorColumnIndex + 1, cellHoldingKey.RowNo,
                    CellKind.Coordinate);
                throw new PImportDuplicateCombinedParentAndKey(ex.BaseMessage, ex.ParentImportValue, ex.KeyImportValue, cellHoldingKey, parentCell);
            }
        }

        private int? getOrCreateItemFromParentId(IPTable pTable, IFeature baseFeature, KeyInfo keyInfo,
            StandardItemsKey key, ImportValue parentIdImportValue, ItemHierarchyContainer itemHierarchyContainer,
            StageContainer stageContainer, Cell cellHoldingKey)
        {
            try
            {
                // A missing parent id becomes 0, so the item is looked for among root items.
                int parentId = parentIdImportValue?.ParentId ?? 0;
                // Negative ids are refused here because they only stand for items not yet written.
                if (parentId < 0)
                {
                    throw new PImportNegativeParentIdSupplied("It is not allowed to supply a negative parent id",
                        parentIdImportValue.Cell);
                }

                int? itemId;
                switch (_settings.NewItemHandling)
                {
                    case NewItemHandling.CreateNew:
                        // In this delegate, id is the parent id under which the new item is
                        // created.
                        itemId = itemHierarchyContainer.GetOrCreateItemUnderParentId(parentId, key.ImportValue,
                            delegate(int id, ImportValue importValue, ImportValueEqualityComparer comparer) {
                                int nextId = _getNextItemId();
                                createNewItemAndAssignParentAndBrand(pTable, baseFeature, nextId, id, importValue,
                                    keyInfo, stageContainer, cellHoldingKey, key);
                                ItemHierarchyTreeNode node = new ItemHierarchyTreeNode(nextId, id, importValue,
                                    comparer, NodeKind.Normal);
                                return node;
                            });
                        break;

                    case NewItemHandling.IgnoreNew:
                        itemId = itemHierarchyContainer.GetItemForParentIdAndImportValue(parentId, key.ImportValue);
                        break;

                    case NewItemHandling.ThrowException:
                        itemId = itemHierarchyContainer.GetItemForParentIdAndImportValue(parentId, key.ImportValue);
                        if (itemId == null)
                        {
                            // An id above 0 names a parent in the message. Otherwise the item was
                            // expected at root level.
                            if (parentId > 0)
                            {
                                throw new PImportKeyWasNotFoundInRenraro(
                                    string.Format("In parent {0} there is no Item with key {1}.", parentId,
                                        key.ImportValue), cellHoldingKey);
                            }
                            throw new PImportKeyWasNotFoundInRenraro(
                                string.Format("There is no root item of type {0} in Renraro with key {1}.",
                                    baseFeature.Name, key.ImportValue), cellHoldingKey);
                        }

                        break;

                    default:
                        throw new Exception(String.Format("Unknown {0} '{1}'", nameof(NewItemHandling),
                            _settings.NewItemHandling));
                }

                // With a stage feature, the key's stage must equal the parent's stage. The parent
                // is looked up by id in the hierarchy container.
                if (keyInfo.HasStageFeature)
                {
                    // Item was obviously created, either as an existing item or as a new item
                    ImportValue parentItemImportValue = itemHierarchyContainer.GetImportValueForItemId(parentId);
                    if (!_stageEqualityComparer.Equals(key.ImportValue.Stage, parentItemImportValue.Stage))
                    {
                        Cell currentCell = new Cell(keyInfo.StageInfo.StageFeatureColumnIndex + 1, cellHoldingKey.RowNo,
                            CellKind.Coordinate);
                        throw new PImportStageOfParentDoesNotMatch(
                            string.Format(
                                "Stage supplied in import file '{0}' does not match stage of supplied Parent (Stage '{1}', id: {2})",
                                key.ImportValue.Stage, parentItemImportValue.Stage, parentId),
                            currentCell);
                    }
                }

                return itemId;
            }
            catch (PImportItemIdDoesNotExistExceptionInternal ex)
            {
                // The container throws when the parent id is unknown or belongs to another type.
                // The error points at the parent column of the row.
                Cell parentCell = new Cell(keyInfo.ParentInfo.ParentDesignatorColumnIndex + 1,
                    cellHoldingKey.RowNo, CellKind.Coordinate);
                string message = string.Format("ParentId {0} does not exist or is of another type than {1}",
                    ex.ParentId, keyInfo.FeatureNameLanguageExt.Name);
                throw new PImportParentIdDoesNotExistException(message, ex.ParentId, parentCell);
            }
            catch (PImportDuplicateImportValuesOnChildrenInternal ex)
            {
                // Several children of the same parent sharing the import value make the key
                // ambiguous under that parent.
                Cell parentCell = new Cell(keyInfo.ParentInfo.ParentDesignatorColumnIndex + 1,
                    cellHoldingKey.RowNo, CellKind.Coordinate);
                // Thrown with a specific parent
                throw new PImportDuplicateOnParentInDatabase(ex.Message, ex.ParentId, ex.DuplicateImportValue,
                    ex.DuplicateCount, parentCell);
            }
        }


        /// <summary>
        /// Create new item in PTable and assign importValue 
        /// </summary>
        private PRow createNewItemAndAssignParentAndBrand(IPTable pTable, IFeature baseFeature, int nextId, int parentId,
            ImportValue importValue, KeyInfo keyInfo, StageContainer stageContainer,
            Cell cell, CommonImportKey key)
        {
            // The new row is added with the given id and parent, the base feature, Standard brand,
            // and the session user as both creator and modifier.
            PRow pRow = pTable.AddNewRow(nextId, parentId, null, null, null, baseFeature, null,
                ItemBrand.Standard, 0, _commonUserInfo.UserId, _commonUserInfo.UserId, true) as PRow;

            // Find key-feature
            IFeature featureForKey = pTable.Columns.GetFeature(keyInfo.FeatureNameLanguageExt.Name);

            // Assign key-value
            IValueBase valueBase = pRow.GetValue(featureForKey, true);
            // For localizable keys this creates the language entry if it is missing, so the key
            // value always has a slot.
            ValueSingle valueSingle = getValueSingleFromValueBaseFeatureAndLanguage(valueBase, featureForKey, keyInfo.FeatureNameLanguageExt.Language);
            BaseKind baseKind = keyInfo.FeatureNameLanguageExt.IsBaseFeature ? BaseKind.Base : BaseKind.NonBase;
            
            // The key value is assigned only when explicit validation passes. The row is still
            // added and its value set either way.
            if (doesExplicitValidate(new List<ImportValue>() { importValue }, featureForKey, baseKind, IsKeyFeature.Yes, addToLogCurrentPhase, cell, key))
            {
                assignImportValueToValueSingle(valueSingle, importValue);
            }
            pRow.SetValue(valueBase);

            // If stage is used, set this as well
            if (keyInfo.HasStageFeature)
            {
                // Stage is set only when the key carries a stage feature. The stage is resolved
                // from the row's import value.
                setStage(pRow, importValue, stageContainer, cell);
            }
            
            // A parent that gains a child must carry the Virtual brand.
            makeSureParentIsMarkedVirtual(pTable, parentId, cell);

            return pRow;
        }

        private static void setStage(PRow row, ImportValue importValue,  StageContainer stageContainer, Cell cell)
        {
            // Stage errors point at the stage column of the key's row, one-based.
            Cell stageCell = new Cell(stageContainer.StageInfo.StageFeatureColumnIndex + 1, cell.RowNo,
                CellKind.Coordinate);
            int stageItemId = getStageItemIdFromImportValue(importValue, stageContainer, stageCell);

            IFeature stageFeature = row.Table.Columns.GetFeature(stageContainer.StageInfo.StageFeatureNameLanguageExt.Name);
            // Creates the stage value if the row has none yet, then stores the stage item id in
            // it.
            ValueSingle valueSingle = row.GetValue(stageFeature, true).AsValueSingle;
            valueSingle.Item = stageItemId;
            row.SetValue(valueSingle);
        }

        /// <summary>
        /// Update item in PTable ItemId and ParentId 
        /// </summary>
        private PRow updateParentIdAndAssignBrand(IPTable pTable, int itemId, int newParentId, Cell cell)
        {
            // The row is assumed to be in the PTable, since the hierarchy container only hands
            // over ids it knows.
            PRow pRow = pTable.FindByID(itemId);
            pRow.SetParentID(newParentId);

            makeSureParentIsMarkedVirtual(pTable, newParentId, cell);

            return pRow;
        }

        private static int getStageItemIdFromImportValue(ImportValue importValue, StageContainer stageContainer,
            Cell stageCell)
        {
            int stageItemId;
            // Without an id designator the stage is given by name, which must match exactly one
            // stage item. Zero or several matches throw.
            if (stageContainer.StageInfo.StageFeatureIdDesignator == IdDesignator.No)
            {
                string stageValue = importValue.Stage.Value;
                List<int> itemIdsWithMatchingName = stageContainer.GetAllItemIdsForStageByName(stageValue);
                if (itemIdsWithMatchingName.Count == 0)
                {
                    throw new PImportStageDoesNotExist("There is no stage named '" + stageValue + "'.", stageCell);
                }

                if (itemIdsWithMatchingName.Count > 1)
                {
                    throw new PImportMultipleStageItemsWithName(
                        string.Format("There are {0} stages named '{1}'", itemIdsWithMatchingName.Count, stageValue),
                        stageCell);
                }

                stageItemId = itemIdsWithMatchingName.Single();
            }
            else
            {
                // With an id designator the given id must belong to a known stage item.
                stageItemId = importValue.Stage.Id;
                if (!stageContainer.ContainsItemId(stageItemId))
                {
                    string stageFeatureName = stageContainer.StageInfo.StageFeatureNameLanguageExt.Name;
                    throw new PImportStageDoesNotExist(
                        string.Format("There is no item with id {0} of type {1} (The Stage-feature).", stageItemId,
                            stageFeatureName), stageCell);
                }
            }
            return stageItemId;
        }

        private static void makeSureParentIsMarkedVirtual(IPTable pTable, int parentId, Cell cell)
        {
            // Find parent in PTable and make sure brand assigned as Virtual
            if (parentId != 0)
            {
                // parentId 0 is the root and needs no marking. Any other parent must already be in
                // the PTable.
                PRow parent = pTable.FindByID(parentId);
                if (parent == null)
                {
                    throw new PImportInternalRowException(
                        string.Format("Could not find parent for item (Parentid: {0})", parentId), cell.RowNo);
                }

                // Only brand changes are written, so a parent that is already Virtual is left
                // untouched.
                if (parent.Brand != ItemBrand.Virtual)
                {
                    parent.SetBrand(ItemBrand.Virtual);
                }
            }
        }

        private IPTable getPTableHierarchy(KeyInfo keyInfo, List<ImportValue> keyImportValues, IEnumerable<int> parentIds,
            IDbTransaction trans, ITable tableDal)
        {
            
            // The hierarchy step reads only the key feature, plus the stage feature when one is
            // used.
            List<string> featureNames = new List<string>()
                { keyInfo.FeatureNameLanguageExt.Name };
            if (keyInfo.HasStageFeature)
            {
                featureNames.Add(keyInfo.StageInfo.StageFeatureNameLanguageExt.Name);
            }

            
            // The key's language is requested only when the key is localized. Otherwise the
            // language list stays empty.
            List<string> languages = !string.IsNullOrEmpty(keyInfo.FeatureNameLanguageExt.Language) ? new List<string>() { keyInfo.FeatureNameLanguageExt.Language } : new List<string>();
            
            // Selects base items matching the given keys, or the parent ids when those are given,
            // without ordering.
            XDocument xDocument = ImportQueryUtil.GetSelectQueryForBaseFeature(_settings.BaseFeatureName,keyInfo, featureNames, languages, keyImportValues, parentIds, OrderMode.Unordered);
            // Security is ignored for this read, and the query runs inside the import transaction.
            IPTable result = tableDal.ExecuteQuery(new PXmlQuery(xDocument.ToString()), SecurityHandling.Ignore, trans);
            addStatsToLog(_statistics.CheckPoint_ReadAllItemsReferredToByKeyOrInParentPath(keyImportValues.Count));
            return result;
        }
        
        private async Task<BinaryProvider> uploadBinariesToRenraro(IBinaries binaries,
            IBinaryDataDb binaryDataDb, DataTable importDataTable, List<FeatureNameLanguageExt> allFeatureNameLanguages,
            ZipBinaryContainer zipBinaryContainer, IFeatureBase baseFeature, CancellationToken cancellationToken)
        {
            applyImportPhase(ImportPhase.UploadBinariesToRenraro);

            // The provider receives the session id, both binary stores, settings, converter,
            // feature cache, zip container, column mapping and the cancellation token.
            BinaryProvider binaryProvider = new BinaryProvider(_sessionId, binaryDataDb, binaries, _settings, _converter, _cache.Features, zipBinaryContainer, _commonColumnMapping, _cancellationToken);
            // Uploads the binaries referenced by the table and returns counts and timings for new
            // uploads, earlier uploads and source to target pairs.
            BinaryProviderStats binaryProviderStats = await binaryProvider.DoUploadImagesToBinaryData(importDataTable, allFeatureNameLanguages, addToLogCurrentPhase, _settings.OperatingMode, _settings.CommandTimeout);
            addStatsToLog(_statistics.CheckPoint_UploadedBinariesToRenraro(binaryProviderStats.UploadedBinaryIds.Count,
                binaryProviderStats.PreviouslyUploadedBinaryIds.Count, binaryProviderStats.SourceTargetBinaryIdPairs.Count, binaryProviderStats.FetchExistingTime,binaryProviderStats.UploadTime));
            return binaryProvider;
        }

        private IPTable getImportItemsPTableWithExistingData(List<FeatureNameLanguageExt> allFeatureNameLanguages,
            ICFeature baseCFeature, KeyInfo keyInfo, KeyImportValueContainer keyImportValueContainer,
            IDbTransaction trans, ITable tableDal, ImportPass importPass)
        {
            // Only the Normal pass switches phase. The identity pass keeps the phase set by
            // handleIdentityInherentFeatures.
            if (importPass == ImportPass.Normal)
            {
                applyImportPhase(ImportPhase.GetCurrentItemsIntoPTable);
            }

            // Features referred to by config conditions are fetched too, so applyDefaultValues can
            // evaluate conditions on these rows.
            List<ICFeature> dependencyFeatures = _configsCache.GetAllItemDependentFeatures(baseCFeature.ID).Select(c => _featureCache.GetByID(c)).ToList();
            List<ICConfig> conditionDependentConfigs = _configsCache.GetMatchingConfigs(baseCFeature.ID, c => c.Spec?.RefFeature != null);
            // The fetch list depends on the pass: each pass loads its own features plus what keys
            // and configs need.
            List<FeatureNameLanguageExt> allFeatureNameLanguagesForFetch =
                FeatureNameLanguageUtil.GetFeatureNameLanguagesToFetchFromForImportPass(allFeatureNameLanguages, _featureCache, baseCFeature, keyInfo, dependencyFeatures, conditionDependentConfigs, importPass).ToList();
            DistinctList<string> featureNames =
                FeatureNameLanguageUtil.GetDistinctFeatureNamesFromFeatureNameLanguages(allFeatureNameLanguagesForFetch);
            DistinctList<string> languages =
                FeatureNameLanguageUtil.GetDistinctLanguagesFromFeatureNameLanguages(allFeatureNameLanguagesForFetch);
            // The query is limited to items whose key path elements appear in the import.
            XDocument xDocument = ImportQueryUtil.GetSelectQueryForBaseFeature(baseCFeature.Name, keyInfo, featureNames, languages, keyImportValueContainer.GetAllKeyPathElements(), null, OrderMode.Unordered);

            IPTable result = tableDal.ExecuteQuery(new PXmlQuery(xDocument), SecurityHandling.Ignore, trans);

            // The value count is taken for the first fetched language. NoLanguage is used when
            // none is fetched.
            addStatsToLog(_statistics.CheckPoint_ReadCurrentItemsIntoPTable(keyImportValueContainer.KeyCount,
                result.Rows.Count, result.GetNumberOfValueSinglesInTable(languages.FirstOrDefault() ?? "NoLanguage")), importPass);
            
            return result;
        }

        private ItemHierarchyContainer getItemHierarchyForBaseItems(IPTable standardItemsPTable, KeyInfo keyInfo, ICFeature baseFeature, ImportPass importPass)
        {
            if (importPass == ImportPass.Normal)
            {
                applyImportPhase(ImportPhase.CreateDictionaryToContainCurrentBaseItems);
            }
            
            // Built over the rows just read, so lookups see the state after any earlier writes of
            // this run.
            ItemHierarchyContainer itemHierarchyContainer = getItemHierarchyContainer(standardItemsPTable, keyInfo, baseFeature);

            addStatsToLog(_statistics.CheckPoint_GetItemHierarchyContainerForBaseItems(itemHierarchyContainer.Count), importPass);

            return itemHierarchyContainer;
        }
        
        private void applyImportDataTableToStandardItemsPTable(IPTable standardItemsPTable, DataTable importDataTable, KeyInfo keyInfo, ItemHierarchyContainer itemHierarchyContainer, SelectableFeatureContainer selectableFeatureContainer,
            StageContainer stageContainer, ValueModifiedChecker valueModifiedChecker, ModifiedItemsContainer modifiedItemsContainer, ImportPass importPass)
        {
            if (importPass == ImportPass.Normal)
            {
                applyImportPhase(ImportPhase.ApplyImportedDataToCurrent);
            }

            ItemsAndSpecsCounters counters = new ItemsAndSpecsCounters();
            
            // Needed to tell base-feature columns from other columns below.
            IFeature baseFeature = getBaseCFeature(standardItemsPTable);

            // EndUpdate in the finally keeps the PTable out of update mode even when a row throws.
            standardItemsPTable.BeginUpdate();
            try
            {
                // One-based and incremented for every DataRow, including skipped ones. Cells
                // therefore always match the row's position in the DataTable.
                int rowIndex = 1;
                foreach (DataRow dataRow in importDataTable.Rows.Cast<DataRow>())
                {
                    // Returns null when a row is to be skipped: an unknown key under IgnoreNew, or
                    // a missing binary key.
                    PRow pRow = findOrCreateRowByKey(standardItemsPTable, baseFeature, dataRow, keyInfo, itemHierarchyContainer, stageContainer, rowIndex, importPass, out StandardItemsKey key);

                    if (pRow != null)
                    {
                        // The same feature column mappings are fetched for every row.
                        List<ColumnMapping> featureColumnMappings = _commonColumnMapping.GetColumnMappingsFromColumnType(DataTableColumnType.Feature);
                        foreach (ColumnMapping columnMapping in featureColumnMappings)
                        {
                            // Feature mappings always carry a column index here.
                            int columnIndex = columnMapping.ColumnIndex.Value;

                            // We do not want to handle Key and Stage as we already have applied it to pTable - note that the pTable rows are marked as modified so DomainCache is notified
                            // We do not want to resolve binary-codes to guids - already done in BinaryProvider
                            bool isKeyOrStageFeatureColumnIndex = isKeyOrStageFeatureColumnIndex(keyInfo, columnIndex);

                            // Key and stage columns were applied when the row was found or
                            // created, so they are skipped here.
                            if (!isKeyOrStageFeatureColumnIndex)
                            {
                                FeatureNameLanguageExt featureNameLanguageExt =
                                    _commonColumnMapping.GetFeatureNameLanguageExtFromColumnName(
                                        columnMapping.ColumnName, BehaviorIfNotFound.ReturnNull);
                                if (featureNameLanguageExt != null)
                                {
                                    IFeature feature = standardItemsPTable.Columns.GetFeature(featureNameLanguageExt.Name);
                                    // True when the column is the row's own base feature. Such a
                                    // value is handled as a base value with a single entry; all
                                    // other columns go through assignNonBaseValue.
                                    bool anyPtableRowsForCurrentFeature =
                                        pRow.FeatureBase.ID == feature.ID;

                                    // Each feature is written in exactly one pass.
                                    // isFeatureToBeSetInImportPass splits them by whether they
                                    // inherit identity from the base feature.
                                    if (isFeatureToBeSetInImportPass(feature, baseFeature, importPass))
                                    {
                                        // Binary features are skipped when
                                        // shouldBinaryFeaturesBeIgnored is true.
                                        if (!feature.IsBinary || !shouldBinaryFeaturesBeIgnored())
                                        {
                                            // We do not bother about non exising feature, error should already have been thrown in PreValidateImportedData
                                            object cellValue = dataRow[columnIndex];

                                            // An empty cell under a keep-values setting leaves the
                                            // current value untouched.
                                            if (!cellValue.IsImportValueIsEmptyAndEmptyCellHandlingIsKeepValues(_settings.EmptyCellHandling))
                                            {
                                                // Cell of the value: column index 2 in row 7 becomes
                                                // (3, 7).
                                                Cell cell = new Cell(columnIndex + 1, rowIndex, CellKind.Coordinate);
                                                // originalCount is 0 when the row had no value for
                                                // this feature and language. The insert, update and
                                                // delete counters below depend on it.
                                                IValueBase valueBase = getValueBaseFromRow(pRow, feature,featureNameLanguageExt.Language, out int originalCount);

                                                // Updated.No from either method means a value was
                                                // actually written or removed.
                                                Updated updated = anyPtableRowsForCurrentFeature
                                                    ? assignBaseValue(pRow, valueBase, cellValue, cell, key, featureNameLanguageExt,
                                                        feature, modifiedItemsContainer, valueModifiedChecker, keyInfo, counters, originalCount)
                                                    : assignNonBaseValue(pRow, valueBase, cellValue, cell, key, featureNameLanguageExt,
                                                        feature, selectableFeatureContainer, modifiedItemsContainer, valueModifiedChecker, keyInfo, counters, originalCount);
                                                // No need to handle else as assignBaseValue uses SetValue which sets pRow as modified when a value is actually overwritten
                                                if (updated == Updated.No)
                                                {
                                                    pRow.SetModified(); // Marking this row as modified to let DomainCache listen for this
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Advances even when the row was skipped, so cell coordinates stay aligned.
                    ++rowIndex;
                }
            }
            finally
            {
                standardItemsPTable.EndUpdate();
            }
            
            // Counted from row states after the whole table is applied. Rows created during lookup
            // are Added, and changed rows are Modified.
            int itemsInserted = standardItemsPTable.Rows.Count(row => row.RowState == PRowState.Added);
            int itemsUpdated = standardItemsPTable.Rows.Count(row => row.RowState == PRowState.Modified);
            counters.SetItemsCounters(itemsInserted, itemsUpdated);

            addStatsToLog(_statistics.CheckPoint_ApplyImportedDataToPTable(
                counters.ItemsInserted, counters.ItemsUpdated,
                counters.SpecsInserted, counters.SpecsUpdated, counters.SpecsDeleted), importPass);
        }

        private static bool isKeyOrStageFeatureColumnIndex(KeyInfo keyInfo, int columnIndex)
        {
            // With the key in column 0 and a stage in column 3, both columns 0 and 3 return true.
            bool result = keyInfo.ColumnIndex == columnIndex ||
                          (keyInfo.HasStageFeature && keyInfo.StageInfo.StageFeatureColumnIndex == columnIndex);
            return result;
        }
        
        private bool isFeatureToBeSetInImportPass(IFeatureBase featureToTest, IFeatureBase baseFeature, ImportPass importPass)
        {
            bool isFeatureIdentityInheritingFromBase = FeatureUtil.IsFeatureIdentityInheritingFromBase(featureToTest, baseFeature);
            // In the identity pass only identity-inheriting features are written; in the Normal
            // pass only the others.
            bool isFeatureToBeSetInImportPass = importPass == ImportPass.IdentityInheritingFromBase ? isFeatureIdentityInheritingFromBase : !isFeatureIdentityInheritingFromBase;
            return isFeatureToBeSetInImportPass;
        }
        
        private IValueBase getValueBaseFromRow(PRow pRow, IFeature feature, string language, out int originalCount)
        {
            // First read without creating, to learn whether a value existed. Only then is an empty
            // value created to write into.
            IValueBase value = pRow.GetValue(feature, false, language);
            if (value == null)
            {
                originalCount = 0;
                value = pRow.GetValue(feature, true, language);
            }
            else
            {
                originalCount = getValueSingleCount(value, language);
            }

            return value;
        }
        
        /// <summary>
        /// Retrieve innerText from key in dataRow and convert to StandardItemsKey
        /// </summary>
        private PRow findOrCreateRowByKey(IPTable pTable, IFeature baseFeature, DataRow dataRow, KeyInfo keyInfo,
            ItemHierarchyContainer itemHierarchyContainer, StageContainer stageContainer, int rowIndex,
            ImportPass importPass, out StandardItemsKey key)
        {
            // Errors about the key point at the key column of this row.
            Cell cellHoldingKey = new Cell(keyInfo.ColumnIndex + 1, rowIndex, CellKind.Coordinate);
            key = StandardItemsKeyHelper.GetKeyAsStandardItemsKeyFromDataRow(dataRow, keyInfo, _converter, rowIndex, _binaryProvider);
            // A null key only happens when the key could not be resolved. Binary keys are then
            // skipped; any other key throws.
            if (key == null)
            {
                return throwOrReturnNullForBinaryKeys(dataRow, keyInfo, rowIndex, cellHoldingKey);
            }

            int? itemId;
            // When the key is both the base feature and given as an id, the id is taken directly.
            // Zero and negative ids are refused.
            if (keyInfo.IsBothBaseAndIdDesignator)
            {
                itemId = key.ImportValue.Item;
                if (itemId <= 0)
                {
                    throw new PImportNotAllowedToSupplyANegativeItemId(
                        "The supplied item id must be a positive integer", cellHoldingKey);
                }
            }
            else
            {
                // In the Normal pass, keys with a to-parent designator are looked up under the
                // destination parent. The identity pass, and keys without one, use the
                // from-parent.
                ParentFromOrToKind parentFromOrToKind =
                    importPass == ImportPass.Normal
                        ? keyInfo.ToParentInfo.HasAnyParentDesignator
                            ? ParentFromOrToKind.ToParent
                            : ParentFromOrToKind.FromParent
                        : ParentFromOrToKind.FromParent;

                // KeyFeature will never be an id-feature, as this is handled in parallel
                switch (keyInfo.ParentInfo.ParentDesignatorKind)
                {
                    case ParentDesignatorKind.None:
                        // Each parent designator kind resolves the item id in its own way. All of
                        // them honour NewItemHandling.
                        itemId = getOrCreateItemIfNoParentDesignator(pTable, baseFeature, keyInfo, key, itemHierarchyContainer, stageContainer, cellHoldingKey);
                        break;
                    case ParentDesignatorKind.ParentDesignator:
                        ImportValue pathImportValue = StandardItemsKeyHelper.GetParentPathFromDataRow(dataRow, keyInfo,parentFromOrToKind, _converter, rowIndex);
                        itemId = getOrCreateItemFromParentPath(pTable, baseFeature, keyInfo, key, pathImportValue, 
                            itemHierarchyContainer, stageContainer, cellHoldingKey);
                        break;
                    case ParentDesignatorKind.ParentIdDesignator:
                        ImportValue parentImportValue = StandardItemsKeyHelper.GetParentFromDataRow(dataRow, keyInfo, parentFromOrToKind, _converter, rowIndex);
                        itemId = getOrCreateItemFromParent(pTable, baseFeature, keyInfo, key, parentImportValue,
                            itemHierarchyContainer, stageContainer, cellHoldingKey);
                        break;
                    case ParentDesignatorKind.ParentIdDesignatorDesignator:
                        ImportValue parentIdImportValue = StandardItemsKeyHelper.GetParentIdFromDataRow(dataRow, keyInfo,
                            parentFromOrToKind, _converter, rowIndex);
                        itemId = getOrCreateItemFromParentId(pTable, baseFeature, keyInfo, key, parentIdImportValue,
                            itemHierarchyContainer, stageContainer, cellHoldingKey);
                        break;
                    default:
                        throw new Exception(String.Format("Unknown {0} '{1}'", nameof(ParentDesignatorKind), keyInfo.ParentInfo.ParentDesignatorKind));
                }
            }

            // No id means no row, and the DataRow is skipped by the caller.
            PRow row =  itemId.HasValue? pTable.FindByID(itemId.Value) : null;
            if (keyInfo.IsBothBaseAndIdDesignator)
            {
                // Check itemId exists as Base
                if (row == null)
                {
                    // For id keys the row must come from the base feature query. An id of another
                    // type, or an unknown id, ends up here.
                    throw new PImportItemIdDoesNotExistOrIsOfAnotherType(
                        string.Format("An item with id {0} does not exist or is not of base type '{1}'", itemId,
                            baseFeature.Name), cellHoldingKey);
                }

                if (keyInfo.HasStageFeature)
                {
                    // Check id+stage match item in Renraro - stage ID designator may not be used if IdDesignator used
                    Stage stage = StandardItemsKeyHelper.GetStageFromPRow(row, keyInfo);
                    // An id key cannot change an item's stage. The stage in the file must equal
                    // the stored one.
                    if (!Stage.Equals(key.ImportValue.Stage, stage))
                    {
                        throw new PImportStageMismatch(
                            string.Format(
                                "Item with Id {0} currently has stage '{1}' in database, ", itemId,
                                Stage.OutputStage(stage)) +
                            string.Format("but has stage {0} in imported data. ",
                                Stage.OutputStage(key.ImportValue.Stage)) +
                            "Importer does not allow changing stage.",
                            
                            new Cell(keyInfo.StageInfo.StageFeatureColumnIndex + 1, cellHoldingKey.RowNo,
                                CellKind.Coordinate));
                    }
                }
            }

            return row;
        }

        private PRow throwOrReturnNullForBinaryKeys(DataRow dataRow, KeyInfo keyInfo, int rowIndex, Cell cell)
        {
            // As a binary key is always a GUID, string and number-parsing will not get a chance to complain, hence we need to do it here.
            ImportValue keyImportValue = StandardItemsKeyHelper.GetKeyAsImportValueFromDataRow(dataRow, keyInfo, _converter, rowIndex, out LookupKind lookupKind);

            // Binary keys that cannot be found are only warned about and the row is skipped. Any
            // other unresolvable key throws with its cell.
            if (keyInfo.DataType.IsBinary())
            {
                addToLogCurrentPhase(LogLevel.Warning,
                    String.Format("Binary key for row could not be found in cell {0} for content {1}. Row will be ignored!", cell, keyImportValue), null, cell);
                return null;
            }

            throw new PKeyCouldNotBeFoundInCell(
                String.Format("Key could not be found in cell {0} for content {1}", cell, keyImportValue), cell);
        }


        private IFeature getBaseCFeature(IPTable pTable)
        {
            IFeature baseFeature;
            // A digits-only name is treated as a feature id: 123 looks up id 123, while Product is
            // looked up by name.
            baseFeature = Util.IsDigitsOnly(_settings.BaseFeatureName) ?
                pTable.Columns.FindByID(Convert.ToInt32(_settings.BaseFeatureName)) :
                pTable.Columns.Find(_settings.BaseFeatureName);


            return baseFeature ?? throw new PImportInternalException(
                "Unable to find base feature in retrieved data. Base feature looked for was " +
                _settings.BaseFeatureName);
        }

        private Updated assignBaseValue(PRow pRow, IValueBase valueBase, object cellValue, Cell cell, StandardItemsKey key,
            FeatureNameLanguageExt featureNameLanguageExt, IFeature feature, ModifiedItemsContainer modifiedItemsContainer,
            ValueModifiedChecker valueModifiedChecker, KeyInfo keyInfo, ItemsAndSpecsCounters counters,
            int originalCount)
        {
            Updated modificationSkipped = Updated.Yes;
            // An id-designated key column is never written as a value, since it only identifies
            // the item.
            if (!featureNameLanguageExt.HasIdDesignator || !keyInfo.IsKeyFeature(featureNameLanguageExt))
            {
                string language = featureNameLanguageExt.Language;
                // Deletion depends on the cell content and EmptyCellHandling.
                if (cellValue.IsCurrentValueToBeDeleted(_settings.EmptyCellHandling))
                {
                    // Base features will never be hierarchical, sharing status,
                    // null cell-import-values has been handled in calling method
                    if (!feature.LocalizableValues)
                    {
                        // Only an existing value is deleted. Updated.No then tells the caller
                        // something changed.
                        if (valueBase.AsValueSingle.Default != null)
                        {
                            pRow.DeleteFeatureValue();
                            modificationSkipped = Updated.No;
                        }
                    }
                    else
                    {
                        // Localizable base values are removed per language only, leaving other
                        // languages intact.
                        ValueSingleVariant valueSingleVariant = valueBase.AsValueSingleVariant;

                        ValueSingle currentValueSingle = valueSingleVariant.Get(language);
                        // No need to set a value in valueSingle between the [] of the key - indexer
                        // as it only comes by here if a value already exists
                        if (currentValueSingle != null)
                        {
                            valueSingleVariant.Remove(language);
                            modificationSkipped = Updated.No;
                        }
                    }

                    // originalCount decides whether the deletion counts.
                    updateSpecDeleteCounters(counters, originalCount, modificationSkipped);
                }
                else
                {
                    // Base features hold one value, so no multi-value or hierarchy splitting is
                    // asked for.
                    List<ImportValue> importValues = TypeConversionUtil.GetImportValues(cellValue, feature.DataType,
                        MultiValueHierarchyKind.None,_converter, feature.Name, cell);

                    if (feature.IsBinary)
                    {
                        // Binary cells are turned into references to the uploaded binaries before
                        // comparison.
                        importValues =
                            ImportValueHelper.ConvertCellImportValuesToBinaryImportValues(importValues, feature.DataType, _binaryProvider);
                    }

                    // More than one value means the cell held an unescaped separator. This is
                    // rejected for base features.
                    if (importValues.Count > 1)
                    {
                        throw new PImportCannotImportMultipleValuesIntoBaseFeature(
                            "Cannot import multiple values into base-feature. Please escape the ; (semi-colon) in order to have that in value using a \\ (backslash)",
                            cell);
                    }

                    ImportValue importValue = importValues.FirstOrDefault();
                    if (importValue != null)
                    {
                        ValueSingle valueSingle =
                            getValueSingleFromValueBaseFeatureAndLanguage(valueBase, feature, language);

                        try
                        {
                            // Nothing is written when the value equals the stored one, and the row
                            // then keeps its state.
                            if (valueModifiedChecker.IsExplicitValueSingleModified(valueSingle, importValue))
                            {
                                IsKeyFeature isKeyFeature = keyInfo.IsKeyFeature(featureNameLanguageExt) ? IsKeyFeature.Yes : IsKeyFeature.No;
                                // Validation can refuse the value. It is then left unassigned and
                                // counted nowhere.
                                if (doesExplicitValidate(importValues, feature, BaseKind.Base, isKeyFeature, addToLogCurrentPhase, cell, key))
                                {
                                    assignImportValueToValueSingle(valueSingle, importValue);
                                    modificationSkipped = Updated.No;
                                    // Registered so the unique checks can see this new value
                                    // together with its cell and stage.
                                    modifiedItemsContainer.AddModifiedValueSingleToItem(pRow.ItemID, key.Stage, featureNameLanguageExt, valueSingle, cell);

                                    updateSpecCounters(counters, feature, originalCount, modificationSkipped, 1, new BinaryOperationContainer());
                                }
                            }
                        }
                        catch (InvalidSpecValueException ex)
                        {
                            // The exception is rebuilt with the value and cell before it is
                            // thrown.
                            Exception exception = handleInvalidSpecValueException(ex, valueSingle, cell);
                            throw exception;
                        }
                    }
                }
            }

            return modificationSkipped;
        }

        private static ValueSingle getValueSingleFromValueBaseFeatureAndLanguage(IValueBase valueBase, IFeature feature, string language)
        {
            ValueSingle valueSingle;
            // Localizable features keep one value per language, and a missing language entry is
            // created empty.
            if (feature.LocalizableValues)
            {
                ValueSingleVariant valueSingleVariant = valueBase.AsValueSingleVariant;

                valueSingle = valueSingleVariant.Get(language);
                if (valueSingle == null)
                {
                    valueSingle = new ValueSingle(feature);
                    valueSingleVariant[language] = valueSingle;
                }
            }
            else
            {
                valueSingle = valueBase.AsValueSingle;
            }

            return valueSingle;
        }


        private Updated assignNonBaseValue(PRow pRow, IValueBase valueBase, object cellValue, Cell cell, StandardItemsKey key,
            FeatureNameLanguageExt featureNameLanguageExt, IFeature feature, SelectableFeatureContainer selectableFeatureContainer, ModifiedItemsContainer modifiedItemsContainer,
            ValueModifiedChecker valueModifiedChecker, KeyInfo keyInfo, ItemsAndSpecsCounters counters,
            int originalCount)
        {
            string language = featureNameLanguageExt.Language;

            Updated isModificationSkipped;
            // A value inherited from another level is not stored on this item, so the cell is
            // ignored for this row.
            if (pRow.IsInherited(feature, language)) //The value is not saved at this itemlevel - can happen in an update
            {
                isModificationSkipped = Updated.Yes;
            }
            else
            {
                List<ValueSingle> existingValueSingles; 

                // If boolean and cell holds a falsy value and no explicit default value is specified, delete
                if (cellValue.IsCurrentValueToBeDeleted(_settings.EmptyCellHandling) || 
                    (feature.DataType == DataType.Boolean && feature.AllowTriStateBoolean == false && cellValue.IsFalse(cell)))
                {
                    // Non-tri-state booleans store false by deleting the value. Otherwise the
                    // empty-cell handling decides whether to delete.
                    isModificationSkipped = deleteValue(valueBase, pRow, feature, language, out existingValueSingles);
                    updateSpecDeleteCounters(counters, originalCount, isModificationSkipped);
                }
                else
                {
                    // Whether the cell may carry several values or hierarchy paths follows from
                    // the feature's flags.
                    MultiValueHierarchyKind multiValueHierarchyKind =
                        TypeConversionUtil.GetMultiValueHierarchyKind(feature.MultiValues, feature.AllowHierarchy);

                    List<ImportValue> importValues = TypeConversionUtil.GetCellValueAsImportValues(cellValue,
                        featureNameLanguageExt, feature.DataType, multiValueHierarchyKind, _converter, cell, out LookupKind lookupKind);

                    // Only values resolved as binaries are converted to binary references. Other
                    // lookups keep the parsed values.
                    List<ImportValue> importValuesToCompareAndAssign = feature.IsBinary && lookupKind == LookupKind.Binary? ImportValueHelper.ConvertCellImportValuesToBinaryImportValues(importValues, feature.DataType, _binaryProvider) : importValues;


                    IsKeyFeature isKeyFeature = keyInfo.IsKeyFeature(featureNameLanguageExt) ? IsKeyFeature.Yes : IsKeyFeature.No;

                    // If we do not find any items for the given key (when {ImportMappings.NewItemHandling} = IgnoreNew), we just do nothing.
                    if (importValues.Count != 0)
                    {
                        // If there's a spec-feature or a selectable feature validate - otherwise trust user
                        // One could argue that binary-features can be spec-features and thus should be explicitly validated. We chose otherwise.
                        bool isExplicitImportValues = lookupKind != LookupKind.Binary;
                        // Values resolved as binaries skip explicit validation. All others must
                        // pass it before being assigned.
                        if (!isExplicitImportValues || doesExplicitValidate(importValuesToCompareAndAssign, feature, BaseKind.NonBase, isKeyFeature, addToLogCurrentPhase, cell, key))
                        {
                            BinaryOperationContainer binaryOperationContainer;
                            isModificationSkipped = assignImportedValueToNonBase(pRow, featureNameLanguageExt,  valueModifiedChecker, 
                                valueBase, feature, language, importValuesToCompareAndAssign, selectableFeatureContainer, cell, key, 
                                out existingValueSingles, out binaryOperationContainer);
                            updateSpecCounters(counters, feature, originalCount, isModificationSkipped, existingValueSingles.Count, binaryOperationContainer);
                        }
                        else
                        {
                            isModificationSkipped = Updated.Yes;
                            existingValueSingles = new List<ValueSingle>();
                        }
                    }
                    else
                    {
                        isModificationSkipped = Updated.Yes;
                        existingValueSingles = new List<ValueSingle>();
                    }
                }

                // Every value touched for the item is registered, including an empty list, so
                // later unique checks and id remapping can reach them.
                modifiedItemsContainer.AddModifiedValueSinglesToItem(pRow.ItemID, key.Stage, featureNameLanguageExt, existingValueSingles, cell);
            }

            return isModificationSkipped;
        }
        
        private List<IPTable> createPTablesWithNewSelectableItems(SelectableFeatureContainer selectableFeatureContainer,
            ICFeature baseFeature, ImportPass importPass)
        {
            if (importPass == ImportPass.Normal)
            {
                applyImportPhase(ImportPhase.CreateSelectablePTable);
            }
            
            List<IPTable> newSelectableItemsPTables = new List<IPTable>();
            int valueCount = 0;
            // Each selectable feature read for this pass gets one candidate table of new items.
            foreach (IFeature feature in selectableFeatureContainer)
            {
                bool isFeatureRelevantToCurrentPass = importPass == ImportPass.Normal
                    ? !FeatureUtil.IsFeatureIdentityInheritingFromBase(feature, baseFeature) &&
                      !FeatureUtil.IsBaseFeature(feature, baseFeature)
                    : FeatureUtil.IsFeatureIdentityInheritingFromBase(feature, baseFeature);

                SelectableValueSingleContainer selectableValueSingleContainer =
                    selectableFeatureContainer.GetSelectableValueSingleContainer(feature);
                IPTable newSelectableItemsPTable = selectableValueSingleContainer.PTable;
                newSelectableItemsPTable.BeginUpdate();
                try
                {
                    foreach (string language in selectableValueSingleContainer)
                    {
                        SelectableImportValueContainer selectableImportValueContainer =
                            selectableValueSingleContainer[language];
                        // Negative ids mark selectable values created during this import. Existing
                        // items are left alone.
                        IEnumerable<int> negItemIdsForCurrentPass = selectableImportValueContainer.Where(itemId => itemId < 0);

                        foreach (int itemId in negItemIdsForCurrentPass)
                        {
                            ImportValue importValue = selectableImportValueContainer.GetImportValueForItemId(itemId);
                            // A fresh value of the feature's own kind, either a language variant
                            // or a single value.
                            IValueBase valueBase = feature.NewValue(); // Hint: Category is default so no need to explicitly mention this is in Data-category
                            if (valueBase is ValueSingleVariant valueSingleVariant)
                            {
                                // Localizable selectables get the imported text under the current
                                // language.
                                valueSingleVariant.Set(language, importValue.Default);
                            }
                            else if (valueBase is ValueSingle valueSingle)
                            {
                                assignImportValueToValueSingle(valueSingle, importValue);
                            }

                            // No need to explicitly assign binary-data as DomainCache handles this automatically using ImageId/DocumentId.
                            //In Renraro it is possible to have duplicate selectable values with different ids. We do not want to add new items for existing selectable values in case id differs. This has been validated earlier
                            newSelectableItemsPTable.AddNewRow(itemId, importValue.RowParentItemId, null, null, null, feature, valueBase,
                                ItemBrand.Standard, 0, _commonUserInfo.UserId, _commonUserInfo.UserId, true);
                            // A new selectable under a parent in the same table makes that parent
                            // Virtual. Parent id 0 means a root value.
                            PRow parentPRow = importValue.RowParentItemId != 0
                                ? newSelectableItemsPTable.Rows.FindByID(importValue.RowParentItemId)
                                : null;
                            if (parentPRow != null && parentPRow.Brand != ItemBrand.Virtual)
                            {
                                parentPRow.SetBrand(ItemBrand.Virtual);
                            }

                            ++valueCount;
                        }
                    }
                }
                finally
                {
                    newSelectableItemsPTable.EndUpdate();
                }

                // We do not want to insert a new empty PTable - this is a no-go anyway! :-D
                if (newSelectableItemsPTable.Rows.Any(r => r.RowState != PRowState.Unchanged))
                {
                    // Only tables with changed rows are returned, so no empty update is sent.
                    newSelectableItemsPTables.Add(newSelectableItemsPTable);
                }
            }

            addStatsToLog(_statistics.CheckPoint_CreatePTablesWithNewSelectableItems(newSelectableItemsPTables.Count, valueCount), importPass);

            return newSelectableItemsPTables;
        }

        protected override Updated assignExplicitBinaryValueSingle(ValueModifiedChecker valueModifiedChecker, IFeature feature,
            ImportValue importValue, ValueSingle valueSingle)
        {
            Updated updated = Updated.Yes;
            IBinaryData importedBinaryData = importValue.Binary;
            // The value is replaced when no binary could be read from it, or when the stored
            // binary differs from the imported one by the comparer.
            if (!ImportValueHelper.TryCreateBinaryDataFromValueSingle(valueSingle, out IBinaryData existingBinaryData) ||
                !comparer.Equals(importedBinaryData, existingBinaryData))
            {
                assignBinaryDataToValueSingle(valueSingle, importedBinaryData);
                updated = Updated.No;
            }

            return updated;
        }

        protected void assignImportValueToValueSingle(ValueSingle valueSingle, ImportValue importValue)
        {
            // Binary features are assigned through their binary data. Other features get the
            // import value's default.
            if (valueSingle.Feature.IsBinary)
            {
                assignBinaryDataToValueSingle(valueSingle, importValue.Binary);
                return;
            }

            valueSingle.Default = importValue.Default;
        }

        protected void assignBinaryDataToValueSingle(ValueSingle valueSingle, IBinaryData binaryData)
        {
            // Only binaries that already carry a BinaryId can be assigned.
            if (!binaryData.BinaryId.HasValue)
            {
                throw new Exception("BinaryId must be assigned a value before adding it to ValueSingle");
            }

            // Each assignment asks the usage container for a new GUID for this binary. The copy
            // and move steps later create the stored binaries under these GUIDs.
            valueSingle.Default = _binaryUsageContainer.GetNewGuid(binaryData.BinaryId.Value);
            valueSingle.String = binaryData.FileName;
            valueSingle.FileExtension = binaryData.FileExtension;
            valueSingle.FileSize = binaryData.Size;
            valueSingle.CheckSum = binaryData.CheckSum;
        }

        private async Task<NormalPassResult> writeToDatabase_NormalPassAsync(IPTable standardItemsPTable,
            List<IPTable> newSelectableItemsPTables, ModifiedItemsContainer modifiedItemsContainer, IDbTransaction trans, ITable tableDal, IBinaries binaries, CancellationToken cancellationToken)
        {
            // Selectables are written first, so selectable values in items can swap their negative
            // ids for real ones before the items are stored.
            writeToDatabase_WriteMissingSelectableItems(newSelectableItemsPTables, modifiedItemsContainer, trans, tableDal, ImportPass.Normal, out SelectableFeatureItemIdMap selectableFeatureItemIdMap);
            throwIfCancellationRequested();
            // Binaries are copied before the items that refer to their GUIDs are written.
            await writeToDatabase_CopyBinariesAsync(binaries, trans, cancellationToken);
            throwIfCancellationRequested();
            writeToDatabase_WriteStandardItems(standardItemsPTable, trans, tableDal, ImportPass.Normal, out List<int> itemsInserted, out List<int> itemsUpdated);
            throwIfCancellationRequested();
            NormalPassResult normalPassResult = new NormalPassResult()
            {
                ItemsInserted = itemsInserted,
                ItemsUpdated = itemsUpdated,
                SelectableFeatureItemIdMap = selectableFeatureItemIdMap
            };
            return normalPassResult;

        }

        /// <summary>
        /// Carries the Normal pass outcome back to doImport.
        /// </summary>
        class NormalPassResult
        {
            public List<int> ItemsInserted { get; set; } = new List<int>();
            public List<int> ItemsUpdated { get; set; } = new List<int>();
            public SelectableFeatureItemIdMap SelectableFeatureItemIdMap { get; set; }
        }

        private void writeToDatabase_BaseIdentityInherentPass(IPTable standardItemsPTable, IFeatureBase baseFeature,
            List<IPTable> newSelectableItemsPTables, ModifiedItemsContainer modifiedItemsContainer, IDbTransaction trans, ITable tableDal, out List<int> baseItemIdsInserted, out List<int> baseItemIdsUpdated)
        {
            // Same write order as the Normal pass, minus the binary copy, which the Normal pass
            // already did.
            writeToDatabase_WriteMissingSelectableItems(newSelectableItemsPTables, modifiedItemsContainer, trans, tableDal, ImportPass.IdentityInheritingFromBase, out SelectableFeatureItemIdMap selectableFeatureItemIdMap);
            writeToDatabase_WriteStandardItems(standardItemsPTable, trans, tableDal, ImportPass.IdentityInheritingFromBase, out List<int> optionalIdentityFeaturesBaseItemIdsInserted, out List<int> optionalIdentityFeaturesBaseItemIdsUpdated);
            // Inserted ids of this pass are the resolved ids that the selectable id map holds for
            // the base feature, or an empty list when it has none.
            baseItemIdsInserted = selectableFeatureItemIdMap.HasFeature(baseFeature.ID) ? selectableFeatureItemIdMap.GetResolvedIdsForFeature(baseFeature.ID) : new List<int>();
            baseItemIdsUpdated = optionalIdentityFeaturesBaseItemIdsUpdated;
        }


        private void writeToDatabase_WriteMissingSelectableItems(List<IPTable> newSelectableItemsPTables, ModifiedItemsContainer modifiedItemsContainer, IDbTransaction trans, ITable tableDal, ImportPass importPass, 
            out SelectableFeatureItemIdMap allSelectableItemIdMaps)
        {
            if (importPass == ImportPass.Normal)
            {
                applyImportPhase(ImportPhase.UpdateDBWithSelectableItems);
            }

            allSelectableItemIdMaps = new SelectableFeatureItemIdMap();
            // New selectables are written only under AutoCreate and when there is something to
            // write. The id map stays empty otherwise.
            if (_settings.UnknownSelectableValueHandling == UnknownSelectableValueHandling.AutoCreate &&
                newSelectableItemsPTables.Count > 0)
            {
                
                TableQueryStatsSummary tableQueryStatsSummary = new TableQueryStatsSummary();
                foreach (IPTable newSelectableItemsPTable in newSelectableItemsPTables)
                {
                    // Feature default values are applied to new selectables only in the Normal
                    // pass.
                    ApplyDefaultValues applyDefaultValues = importPass == ImportPass.Normal? ApplyDefaultValues.Yes : ApplyDefaultValues.No;
                    ItemIdMap currentItemIdMap;

                    {
                        tableDal.Update(newSelectableItemsPTable, out currentItemIdMap, out TableQueryStats updateStatsForThisSelectablePTable, trans, applyDefaultValues);
                        // Each table must contain exactly one base feature. Single() throws
                        // otherwise.
                        allSelectableItemIdMaps.AddItemIdMap(newSelectableItemsPTable.BaseFeatures.Single().ID,
                            currentItemIdMap);
                        TableQueryStatsSummary updateStatsForThisSelectablePTableSummary =
                            new TableQueryStatsSummary(updateStatsForThisSelectablePTable);
                        tableQueryStatsSummary.Add(updateStatsForThisSelectablePTableSummary);
                    }
                }

                // Change related ValueSingles - Also for all currently inserted selectable items
                foreach (ValueSingle valueSingle in modifiedItemsContainer.ValueSinglesNeedingNewItemId)
                {
                    // ValueSingles may not be selectable and hence may not have allSelectableIdMaps
                    if (allSelectableItemIdMaps.HasFeature(valueSingle.Feature.BaseFeatureID))
                    {
                        // A value pointing to a negative id, e.g. -4, is repointed to the id the
                        // database gave that selectable. Values of features without a map entry
                        // keep their ids.
                        int previousItemIdForValue = valueSingle.Item.Value;
                        int newItemIdForValue =
                            allSelectableItemIdMaps.ResolveNegativeIdForFeatureId(valueSingle.Feature.BaseFeatureID,
                                previousItemIdForValue);
                        valueSingle.Item = newItemIdForValue;
                    }
                }

                addStatsToLog(_statistics.CheckPoint_WriteMissingSelectableItems(tableQueryStatsSummary), importPass);
            }
        }

        private async Task writeToDatabase_CopyBinariesAsync(IBinaries binaries, IDbTransaction trans, CancellationToken cancellationToken)
        {
            applyImportPhase(ImportPhase.UpdateDBWithBinaryModifications);
            // Binaries that already exist in Renraro are copied, once per GUID assigned during
            // this import.
            List<IBinaryData> foundInRenraroBinaryDataList = _binaryProvider.GetBinaryDataListWhichOriginsFromBinaries();
            foreach (IBinaryData binaryData in foundInRenraroBinaryDataList)
            {
                if (getSourceAndTargetGuids(binaryData, out Guid sourceGuid, out BinaryVariantState sourceBinaryVariantState, out List<Guid> targetBinaryIds))
                {
                    foreach (Guid targetGuid in targetBinaryIds)
                    {
                        await BinaryUtil.CopyBinaryToAsync(binaries, sourceGuid, sourceBinaryVariantState, targetGuid, trans, _settings.CommandTimeout, cancellationToken);
                    }
                }
            }

            // Free image copies from their temporary usage to BinaryData to being fully incorportated in Renraro (like all imported data)
            List<IBinaryData> staticBinaryDatas = _binaryProvider.GetBinaryDataListWhichOriginsFromBinaryData();

            // Binaries uploaded in this session are moved instead of copied, from the session's
            // staging table into the binaries table.
            List<Guid> sourceBinaryDataIds =
                staticBinaryDatas.Select(bd => bd.BinaryId.Value).ToList(); // All bui.BinaryGuids are image copies
            // Only binaries actually used by values get a move pair. Duplicates are removed first.
            List<GuidMap> guidPairsToMove = _binaryUsageContainer.GetBinaryIdPairsToMove(sourceBinaryDataIds.ToDistinctList());

            int movedCount = await binaries.MoveBinariesFromBinaryDataToBinariesTable(_sessionId, guidPairsToMove, trans, _settings.CommandTimeout, cancellationToken);
            addStatsToLog(_statistics.CheckPoint_CopyBinaries(movedCount, foundInRenraroBinaryDataList.Count));
        }

        private void writeToDatabase_WriteStandardItems(IPTable standardItemsPTable, IDbTransaction trans, ITable tableDal, ImportPass importPass, out List<int> itemIdsInserted, out List<int> itemIdsUpdated)
        {
            if (importPass == ImportPass.Normal)
            {
                applyImportPhase(ImportPhase.UpdateDBWithNewItems);
            }
            // Updated ids are read from row states before Update runs.
            itemIdsUpdated = standardItemsPTable.Rows.Where(r => r.RowState == PRowState.Modified).Select(r => r.ItemID).ToList();

            tableDal.Update(standardItemsPTable, out ItemIdMap itemIdMap, out TableQueryStats updateStats, trans);
            // Inserted ids are the ids the database assigned to new rows.
            itemIdsInserted = itemIdMap.GetResolvedIds();
            TableQueryStatsSummary updateStatsSummary = new TableQueryStatsSummary(updateStats);
            addStatsToLog(_statistics.CheckPoint_WriteStandardItems(updateStatsSummary), importPass);
        }

        private void uniqueValueCheckPTable(IPTable standardItemsPTable, ModifiedItemsContainer modifiedItemsContainer,
            SelectableFeatureContainer selectableFeatureContainer, StageContainer stageContainer, IDbTransaction trans,
            IUniqueValues uniqueValues, ImportPass importPass)
        {
            if (importPass == ImportPass.Normal)
            {
                applyImportPhase(ImportPhase.UniqueValueCheck);
            }

            // The explicit per-item unique check runs only in the Normal pass. Created selectables
            // are checked in both passes.
            int uniqueExplicitsCount = importPass == ImportPass.Normal? uniqueCheckExplicitsOnStandardItemsPTable(standardItemsPTable,
                modifiedItemsContainer, stageContainer, trans, uniqueValues) : 0;
            int featuresWithItemsMarkedAsUnique =
                uniqueCheckCreatedSelectables(selectableFeatureContainer);


            addStatsToLog(_statistics.CheckPoint_UniqueValueCheck(uniqueExplicitsCount, featuresWithItemsMarkedAsUnique), importPass);
        }

        private int uniqueCheckExplicitsOnStandardItemsPTable(IPTable standardItemsPTable,
            ModifiedItemsContainer modifiedItemsContainer, StageContainer stageContainer, IDbTransaction trans,
            IUniqueValues uniqueValues)
        {
            // Only feature and language pairs that were modified in some item are checked.
            HashSet<FeatureNameLanguageExt> modifiedFeatureNameLanguagesInAnyItem =
                modifiedItemsContainer.FeatureNameLanguageExts;
            FeatureNameLanguageEqualityComparer featureNameComparer =
                new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.NameOnly);
            IFeature baseFeature = getBaseCFeature(standardItemsPTable);
            int featuresMarkedAsUnique = 0;
            foreach (IFeature feature in standardItemsPTable.Columns)
            {
                if (feature.UniqueValues)
                {
                    if (feature.DataType == DataType.String)
                    {
                        // Unique string features are checked here unless they are selectable, with
                        // the base feature always included.
                        if (!feature.SelectValues || baseFeature.ID == feature.ID)
                        {
                            // The comparer matches by name only, so every language of the feature
                            // is found.
                            FeatureNameLanguage searchFeatureNameLanguage =
                                new FeatureNameLanguage(feature.Name, ValidateKind.Always);
                            List<FeatureNameLanguageExt> featureNameLanguageExts = modifiedFeatureNameLanguagesInAnyItem
                                .Where(fnl => featureNameComparer.Equals(fnl, searchFeatureNameLanguage))
                                .ToList();

                            foreach (FeatureNameLanguageExt fnl in featureNameLanguageExts)
                            {
                                // A new container per feature and language, so duplicates are
                                // looked for within one language.
                                ValueSingleStageCellContainer alreadySeenContainer = new ValueSingleStageCellContainer();

                                // Walks every modified item, remembering each value together with
                                // its item.
                                foreach (int itemId in modifiedItemsContainer)
                                {
                                    // select valueSingleStageCells in PTable - based on ItemId and FeatureNameLanguageExt
                                    ModifiedValueSinglesContainer modifiedValueSinglesContainer =
                                        modifiedItemsContainer.GetModifiedValueSinglesContainer(itemId);

                                    if (modifiedValueSinglesContainer.ContainsKey(fnl))
                                    {
                                        List<ValueSingleStageCell> checkThese =
                                            modifiedValueSinglesContainer.GetValueSingleStageCells(fnl);

                                        // A value already seen in another cell violates uniqueness
                                        // within the import. The count of matching cells goes into
                                        // the error.
                                        if (checkThese.Any(mvsc => alreadySeenContainer.ContainsKey(mvsc)))
                                        {
                                            ValueSingleStageCell currentValueSingleStageCell = checkThese.First();
                                            Stage currentStage = currentValueSingleStageCell.Stage;
                                            string currentValue = currentValueSingleStageCell.ValueSingle.String;
                                            Cell currentCell = currentValueSingleStageCell.Cell;
                                            ValueSingleStageCell previousValueSingleStageCell =
                                                alreadySeenContainer.GetMatch(currentValueSingleStageCell);
                                            Cell previousCell = previousValueSingleStageCell.Cell;
                                            int count = modifiedItemsContainer.CountMatching(fnl,
                                                currentValueSingleStageCell, valueSingleStageCellComparer);
                                            doThrowUniqueValueInImportedDataException(fnl, currentStage, currentValue, previousCell, currentCell, count);
                                        }

                                        foreach (ValueSingleStageCell valueSingleStageCell in checkThese)
                                        {
                                            // Values are recorded only after the check, so a value
                                            // cannot collide with itself.
                                            alreadySeenContainer.Add(valueSingleStageCell, itemId);
                                        }
                                    }
                                }

                                // Has to be separately called for each FeatureNameLanguageExt since we in alreadySeenContainer
                                // only contains one instance of key = value and not key = [value1,value2,..,valueN]
                                doCheckDataBaseForUniqueValues(getBaseCFeature(standardItemsPTable), fnl, feature, alreadySeenContainer,
                                    stageContainer, trans, uniqueValues);
                            }

                            // Counted once per unique feature, even when nothing of it was
                            // modified.
                            ++featuresMarkedAsUnique;
                        }
                    }
                }
            }

            return featuresMarkedAsUnique;
        }

        private int uniqueCheckCreatedSelectables(SelectableFeatureContainer selectableFeatureContainer)
        {
            int noOfSelectableFeaturesToUniqueCheck = 0;
            foreach (IFeature feature in selectableFeatureContainer)
            {
                // Note that children only can be "DataLevel" and String
                if (feature.UniqueValues && feature.AllowHierarchy && feature.DataType == DataType.String)
                {
                    // Only unique string features with hierarchy are checked among the created
                    // selectables.
                    SelectableValueSingleContainer selectableValueSingleContainer =
                        selectableFeatureContainer.GetSelectableValueSingleContainer(feature);
                    foreach (string selectableLanguage in selectableValueSingleContainer)
                    {
                        SelectableImportValueContainer
                            selectableImportValueContainer = selectableValueSingleContainer[selectableLanguage];

                        ValueSingleStageCellContainer alreadySeenContainer = new ValueSingleStageCellContainer();

                        FeatureNameLanguage featureNameLanguage =
                            new FeatureNameLanguage(feature.Name, selectableLanguage, ValidateKind.Always);

                        // The filter is evaluated lazily, and enumerated twice below.
                        IEnumerable<int> negItemIdsForCurrentPass = selectableImportValueContainer.Where(itemId => itemId < 0);

                        foreach (int newItemId in negItemIdsForCurrentPass)
                        {
                            ImportValue importValue =
                                selectableImportValueContainer.GetImportValueForItemId(newItemId);

                            ValueSingle valueSingle = new ValueSingle(feature);
                            // The value's string is stored so duplicate detection can compare by
                            // text.
                            valueSingle.Default = importValue.String;
                            ValueSingleStageCell valueSingleStageCell =
                                new ValueSingleStageCell(valueSingle, null, importValue.Cell);

                            // Two new selectable values with the same text in one import throw,
                            // naming both cells.
                            if (alreadySeenContainer.ContainsKey(valueSingleStageCell))
                            {
                                string currentValue = valueSingleStageCell.ValueSingle.String;
                                Cell currentCell = valueSingleStageCell.Cell;
                                ValueSingleStageCell previousValueSingleStageCell =
                                    alreadySeenContainer.GetMatch(valueSingleStageCell);
                                Cell previousCell = previousValueSingleStageCell.Cell;
                                int count = selectableImportValueContainer.CountMatching(importValue);
                                doThrowUniqueValueInImportedDataException(featureNameLanguage, null, currentValue,
                                    previousCell, currentCell, count);
                            }

                            alreadySeenContainer.Add(valueSingleStageCell, newItemId);
                        }

                        foreach (int newItemId in negItemIdsForCurrentPass)
                        {
                            ImportValue importValueForItemId =
                                selectableImportValueContainer.GetImportValueForItemId(newItemId);
                            // A match with another value in the container, excluding hierarchical
                            // ones, means the text is already used in the database.
                            IEnumerable<ImportValue> matches =
                                selectableImportValueContainer.GetIEnumerableForAllNonHierarchicalImportValuesMatching(
                                    importValueForItemId);
                            if (matches.Any())
                            {
                                // The count goes into the error text and is carried by the
                                // exception.
                                int nonIdMatchesPlusOriginalMatch = matches.Count();
                                throw new PImportUniqueKeyViolationInDatabase(
                                    "The values for feature '" + featureNameLanguage.Name + "' should be unique, " +
                                    string.Format(
                                        "but the value '{0}' is as already used on {1} other item(s) in database on base feature {2}.",
                                        importValueForItemId.String, nonIdMatchesPlusOriginalMatch,
                                        feature.Name),
                                    importValueForItemId.Cell, featureNameLanguage.Name, importValueForItemId.String,
                                    nonIdMatchesPlusOriginalMatch);
                            }
                        }
                    }

                    ++noOfSelectableFeaturesToUniqueCheck;
                }
            }

            return noOfSelectableFeaturesToUniqueCheck;
        }
        
        private void doCheckDataBaseForUniqueValues(IFeatureBase baseFeature, FeatureNameLanguage uniqueFeatureNameLanguage,
            IFeature uniqueFeature, ValueSingleStageCellContainer alreadySeenContainer, StageContainer stageContainer,
            IDbTransaction trans, IUniqueValues uniqueValues)
        {
            List<Stage> stages;
            // Without a stage feature one pass runs with a null stage. With stages, the distinct
            // stages of the seen values are used.
            if (!stageContainer.HasStageFeature)
            {
                stages = new List<Stage>() { null };
            }
            else
            {
                stages = alreadySeenContainer.GetStages();
            }

            foreach (Stage stage in stages)
            {
                List<KeyValuePair<double, string>> allItemsAndUniqueValues =
                    new List<KeyValuePair<double, string>>();
                foreach (ValueSingleStageCell valueSingleStageCell in alreadySeenContainer)
                {
                    // Each value is sent with its item id, converted to double, so the database
                    // check can relate matches to items.
                    allItemsAndUniqueValues.Add(new KeyValuePair<double, string>(
                        (double) alreadySeenContainer.GetItemId(valueSingleStageCell),
                        valueSingleStageCell.ValueSingle.String));
                }

                if (allItemsAndUniqueValues.Count != 0)
                {
                    ICFeature uniqueCFeature =
                        _cache.Features.GetCFeatureByNameOrId(uniqueFeatureNameLanguage.Name);
                    string language = uniqueFeatureNameLanguage.Language;

                    getInfoForStage(stage, stageContainer, out int? stageFeatureId,
                        out string stageFeatureValue);
                    // Returns database values that clash with the sent values, for the given
                    // language and stage.
                    List<KeyValuePair<string, string>> matchesInRenraro = uniqueValues
                        .UniqueValueValidationByItemId(allItemsAndUniqueValues, uniqueCFeature, baseFeature, language,
                            language, stageFeatureId, stageFeatureValue, trans, _settings.CommandTimeout).ToList();

                    if (matchesInRenraro.Count != 0)
                    {
                        // Only the first clash is reported, and its case-insensitive repeats are
                        // counted.
                        string matchingValue = matchesInRenraro.First().Key;
                        ValueSingleStageCell valueSingleStageCell = new ValueSingleStageCell(
                            new ValueSingle(uniqueFeature, matchingValue), stage, null);
                        int matchingValueCount = matchesInRenraro.Count(pv =>
                            StringComparer.OrdinalIgnoreCase.Equals(pv.Key, matchingValue));
                        ValueSingleStageCell previousValueSingleStageCell =
                            alreadySeenContainer.GetMatch(valueSingleStageCell);
                        // The message mentions the stage only when stages are in use. Both
                        // variants point at the import cell of the clashing value.
                        if (stageContainer.HasStageFeature)
                        {
                            throw new PImportUniqueKeyViolationInDatabase(
                                "The values for feature '" + uniqueFeatureNameLanguage.Name + "' must be unique, "
                                + string.Format(
                                    "but the value '{0}' is as already used on {1} other item(s) in database on base feature {2} stage {3}.",
                                    matchingValue, matchingValueCount, baseFeature.Name,
                                    stage),
                                previousValueSingleStageCell.Cell, uniqueFeatureNameLanguage.Name, matchingValue,
                                matchingValueCount);
                        }

                        throw new PImportUniqueKeyViolationInDatabase(
                            "The values for feature '" + uniqueFeatureNameLanguage.Name + "' must be unique, "
                            + string.Format(
                                "but the value '{0}' is as already used on {1} other item(s) in database on base feature {2}.",
                                matchingValue, matchingValueCount, baseFeature.Name),
                            previousValueSingleStageCell.Cell, uniqueFeatureNameLanguage.Name, matchingValue, matchingValueCount);
                    }
                }
            }
        }

        private void getInfoForStage(Stage stage, StageContainer stageContainer, out int? stageFeatureId,
            out string stageFeatureValue)
        {
            // A null stage passes no stage filter to the database check.
            if (stage == null)
            {
                stageFeatureId = null;
                stageFeatureValue = null;
            }
            else
            {
                stageFeatureId = stageContainer.StageFeatureId;
                // Stages given by value are used as text. Stages given by id are turned into their
                // text through the container.
                stageFeatureValue = stage.IsByValue ? stage.Value : stageContainer.GetStageValueById(stage.Id);
            }
        }

        private static void doThrowUniqueValueInImportedDataException(FeatureNameLanguage featureNameLanguage,
            Stage stage, string matchingValue, Cell cellX, Cell cellY, int count)
        {
            // The stage appears in the message only when one is known.
            if (stage != null)
            {
                throw new PImportUniqueValueViolationInImportedData(
                    string.Format(
                        "The values for feature '{0}' must be unique but the value '{1}' is used in {2} cells in imported data on stage {3}.",
                        featureNameLanguage.Name, matchingValue, count, stage),
                    cellX, cellY, featureNameLanguage.Name, matchingValue, count);
            }

            throw new PImportUniqueValueViolationInImportedData(
                string.Format(
                    "The values for feature '{0}' must be unique but the value '{1}' is used in {2} cells in imported data.",
                    featureNameLanguage.Name, matchingValue, count),
                cellX, cellY, featureNameLanguage.Name, matchingValue, count);
        }

        /// <summary>
        /// Shared by assignExplicitBinaryValueSingle to decide whether an imported binary differs
        /// from the stored one.
        /// </summary>
        private static readonly BinaryDataEqualityComparer comparer = new BinaryDataEqualityComparer();

        /// <summary>
        /// Used when counting matching cells for unique-value messages.
        /// </summary>
        private static readonly ValueSingleStageCellComparer valueSingleStageCellComparer =
            new ValueSingleStageCellComparer();

        private bool getSourceAndTargetGuids(IBinaryData binaryData, out Guid sourceGuid,
            out BinaryVariantState sourceBinaryVariantState, out List<Guid> targetBinaryIds)
        {
            // A copy needs both a source GUID (the original binary) and a target GUID.
            if (!binaryData.OriginalBinaryId.HasValue)
            {
                throw new PImportInternalException("Copying an existing image: Source Guid must be assigned a value");
            }

            if (!binaryData.BinaryId.HasValue)
            {
                throw new PImportInternalException("Copying an existing image: Target Guid must be assigned a value");
            }

            sourceGuid = binaryData.OriginalBinaryId.Value;
            sourceBinaryVariantState = binaryData.OriginalBinaryVariantState.Value;

            Guid targetGuid = binaryData.BinaryId.Value;
            // Only binaries that some value used get copies, one per GUID handed out by
            // assignBinaryDataToValueSingle.
            if (_binaryUsageContainer.IsBinaryDataIdUsed(targetGuid))
            {
                targetBinaryIds = _binaryUsageContainer.GetNewBinaryIdsFromBinaryDataId(targetGuid);
                return true;
            }

            targetBinaryIds = new List<Guid>();
            return false;
        }
        
        private void complete(ImporterStandardItemsResult importerStandardItemsResult, Exception exceptionCaught)
        {
            // Uses the default operating mode when no settings are set. The checkpoint includes
            // the result, the exception and the phase reached.
            addStatsToLog(_statistics.CheckPoint_Completed(_settings?.OperatingMode ?? StandardItemsImportDefaults.OperatingMode, importerStandardItemsResult, exceptionCaught, _importPhase));
            _log?.Complete(exceptionCaught);
        }

    }
}
