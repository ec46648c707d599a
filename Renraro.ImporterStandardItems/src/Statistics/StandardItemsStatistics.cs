/*
 * Records timing checkpoints for the stages of a standard-items import as statistics entries. Each
 * CheckPoint method either builds one entry and hands it to addEntry, or returns null without
 * recording anything when its guard finds nothing to report. Each entry is stamped with
 * getStarted() and getDuration() from CommonStatistics. The constructor opens the sequence with
 * CheckPoint_Start. Callers must accept a null result from most checkpoints, and the lock
 * checkpoints are passed straight to the base implementation.
 */
using System;
using System.Collections.Generic;

using Lorviro.Dal.Stats;
using System.Linq;
using Renraro.ImporterCommon.Statistics;

namespace Renraro.ImporterStandardItems.Statistics {
    /// <summary>
    /// Adds one checkpoint per import step to the common statistics contract; each returns the
    /// recorded BaseStatEntry, which the implementation below may leave null.
    /// </summary>
    public interface IStandardItemsStatistics : ICommonStatistics {

        BaseStatEntry CheckPoint_UploadedBinariesToRenraro(int uploadCount, int previouslyUploadedCount, int foundInRenraroCount, TimeSpan fetchExistingTime, TimeSpan uploadTime);
        BaseStatEntry CheckPoint_ReadAllItemsReferredToByKeyOrInParentPath(int keyCount);

        BaseStatEntry CheckPoint_PrepareForStageImport(int noOfStages);
        BaseStatEntry CheckPoint_GetItemHierarchyContainerForBaseItems(int noOfKeys);
        BaseStatEntry CheckPoint_UpdateItemHierarchy(TableQueryStatsSummary updateHierarchyTableStatsSummary);
        BaseStatEntry CheckPoint_ApplyIdentityInherentFeaturesToPTable(int identityInherentFeatureCount, int itemsInserted, int itemsUpdated
                                                                        , int specsInserted, int specsUpdated, int specsDeleted);
        BaseStatEntry CheckPoint_CheckForDuplicateKeysInDatabase(int noOfItems);
        BaseStatEntry CheckPoint_WriteMissingSelectableItems(TableQueryStatsSummary standardItemsTableQueryStatsSummary);

        BaseStatEntry CheckPoint_WriteStandardItems(TableQueryStatsSummary standardItemsTableQueryStatsSummary);

        BaseStatEntry CheckPoint_ReadItemsForFeaturesThatInheritsBaseFeature(int noOfFeaturesAllItemsRead, int noOfFeaturesOnlyAddressedRead, int noOfItems, int noOfValues);
        BaseStatEntry CheckPoint_CreateAndAssignFeaturesIndentityInheritingFromBase(int itemsInserted, int itemsUpdated);

        BaseStatEntry CheckPoint_ApplyDefaultValues(int noOfDefaultValuesInConfiguration, int noOfDefaultValuesApplied);

        BaseStatEntry CheckPoint_UniqueValueCheck(int explicitFeaturesChecked, int selectablefeaturesChecked);

        BaseStatEntry CheckPoint_CreatePTablesWithNewSelectableItems(int count, int noOfItemsCreated);

        BaseStatEntry CheckPoint_CopyBinaries(int copiedFromBinaryData, int copiedFromExistingBinaries);

        BaseStatEntry CheckPoint_AcquireLock(int noOfAttempts, int maxNoOfImportersAhead);

        BaseStatEntry CheckPoint_ReleaseLock();
    }

    /// <summary>
    /// Declares no fields of its own; the entries and the timing it records are reached only
    /// through the inherited addEntry, getStarted and getDuration.
    /// </summary>
    public class StandardItemsStatistics : CommonStatistics, IStandardItemsStatistics {
        public StandardItemsStatistics() : base() {
            // The inherited lastEntry is cleared before CheckPoint_Start, so the start checkpoint
            // runs with no previous entry set.
            this.lastEntry = null;
            CheckPoint_Start();
        }

        /// <summary>
        /// Records only if at least one of the three counts is positive. The two TimeSpan values
        /// are stored but never tested, so counts 0, 0, 0 with a nonzero uploadTime return null.
        /// </summary>
        public BaseStatEntry CheckPoint_UploadedBinariesToRenraro(int uploadCount, int previouslyUploadedCount, int foundInRenraroCount, TimeSpan fetchExistingTime, TimeSpan uploadTime) {
            if (uploadCount > 0 || previouslyUploadedCount > 0 || foundInRenraroCount > 0) {
                BaseStatEntry item = new UploadedBinariesToRenraroEntry(getStarted(), getDuration(), uploadCount, previouslyUploadedCount, foundInRenraroCount, fetchExistingTime, uploadTime);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// A keyCount of zero or less records nothing and returns null, while 12 keys yields one
        /// entry carrying 12.
        /// </summary>
        public BaseStatEntry CheckPoint_ReadAllItemsReferredToByKeyOrInParentPath(int keyCount) {
            if (keyCount > 0) {
                BaseStatEntry item = new ReadAllItemsReferredToByKeyOrInParentPathEntry(getStarted(), getDuration(), keyCount);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// Same positive-count guard, applied to the number of stages.
        /// </summary>
        public BaseStatEntry CheckPoint_PrepareForStageImport(int noOfStages) {
            if (noOfStages > 0) {
                BaseStatEntry item = new PrepareForStageImport(getStarted(), getDuration(), noOfStages);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// Same positive-count guard, applied to the number of keys.
        /// </summary>
        public BaseStatEntry CheckPoint_GetItemHierarchyContainerForBaseItems(int keyCount) {
            if (keyCount > 0) {
                BaseStatEntry item = new GetItemHierarchyForBaseItemsEntry(getStarted(), getDuration(), keyCount);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// The summary decides: if IsAnythingChanged() reports no change, no entry is added and
        /// null comes back. The same rule governs WriteMissingSelectableItems and
        /// WriteStandardItems below.
        /// </summary>
        public BaseStatEntry CheckPoint_UpdateItemHierarchy(TableQueryStatsSummary updateItemHierarchyTableStatsSummary) {
            if (updateItemHierarchyTableStatsSummary.IsAnythingChanged()) {
                BaseStatEntry item = new UpdateItemHierarchyEntry(getStarted(), getDuration(), updateItemHierarchyTableStatsSummary);
                return addEntry(item);
            }
            return null;
        }
        public BaseStatEntry CheckPoint_ApplyIdentityInherentFeaturesToPTable(int identityInherentFeatureCount, int itemsInserted, int itemsUpdated
                                                                                , int specsInserted, int specsUpdated, int specsDeleted) {
            // Gathers the five change counters so a single Any() test can tell whether anything
            // changed.
            List<int> l = new List<int>() {itemsInserted, itemsUpdated, specsInserted, specsUpdated, specsDeleted};
            // Both guards must pass: a positive feature count and at least one positive counter.
            // Count 3 with all counters 0 returns null, and so does count 0 with itemsInserted 5.
            // Count 3 with specsDeleted 1 records an entry.
            if (identityInherentFeatureCount > 0) {
                if (l.Any(c => c > 0)) {
                    BaseStatEntry item = new ApplyIdentityInherentFeaturesToPTableEntry(getStarted(), getDuration(),identityInherentFeatureCount, itemsInserted, itemsUpdated
                                                                        , specsInserted, specsUpdated, specsDeleted);
                    return addEntry(item);
                }
            }
            return null;
        }

        /// <summary>
        /// Records only when there is at least one item to check.
        /// </summary>
        public BaseStatEntry CheckPoint_CheckForDuplicateKeysInDatabase(int noOfItems) {
            if (noOfItems > 0) {
                BaseStatEntry item = new CheckForDuplicateKeysInDatabaseEntry(getStarted(), getDuration(), noOfItems);
                return addEntry(item);
            }
            return null;
        }

        public BaseStatEntry CheckPoint_WriteMissingSelectableItems(TableQueryStatsSummary selectableItemsTableQueryStatsSummary) {
            if (selectableItemsTableQueryStatsSummary.IsAnythingChanged()) {
                BaseStatEntry item = new WriteMissingSelectableItemsEntry(getStarted(), getDuration(), selectableItemsTableQueryStatsSummary);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// Records when either count is positive, so a configuration with 4 defaults of which none
        /// were applied still produces an entry.
        /// </summary>
        public BaseStatEntry CheckPoint_ApplyDefaultValues(int noOfDefaultValuesInConfiguration, int noOfDefaultValuesApplied) {
            if (noOfDefaultValuesInConfiguration > 0 || noOfDefaultValuesApplied > 0) {
                BaseStatEntry item = new ApplyDefaultValuesEntry(getStarted(), getDuration(), noOfDefaultValuesInConfiguration, noOfDefaultValuesApplied);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// A positive count for either kind of unique-value check is enough to record an entry.
        /// </summary>
        public BaseStatEntry CheckPoint_UniqueValueCheck(int explicitFeaturesChecked, int selectablefeaturesChecked) {
            if (explicitFeaturesChecked > 0 || selectablefeaturesChecked > 0) {
                BaseStatEntry item = new UniqueValueCheckEntry(getStarted(), getDuration(), explicitFeaturesChecked, selectablefeaturesChecked);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// Records if either count is positive, so 2 features with 0 new items still produces an
        /// entry.
        /// </summary>
        public BaseStatEntry CheckPoint_CreatePTablesWithNewSelectableItems(int noOfFeatures, int noOfItemsCreated) {
            if (noOfFeatures > 0 || noOfItemsCreated > 0) {
                BaseStatEntry item = new CreatePTablesWithNewSelectableItemskEntry(getStarted(), getDuration(), noOfFeatures, noOfItemsCreated);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// A positive count from either copy source records an entry.
        /// </summary>
        public BaseStatEntry CheckPoint_CopyBinaries(int copiedFromBinaryData, int copiedFromExistingBinaries) {
            if (copiedFromBinaryData > 0 || copiedFromExistingBinaries > 0) {
                BaseStatEntry item = new CopyBinariesEntry(getStarted(), getDuration(), copiedFromBinaryData, copiedFromExistingBinaries);
                return addEntry(item);
            }
            return null;
        }

        public BaseStatEntry CheckPoint_WriteStandardItems(TableQueryStatsSummary standardItemsTableQueryStatsSummary) {
            if (standardItemsTableQueryStatsSummary.IsAnythingChanged()) {
                BaseStatEntry item = new WriteStandardItemsEntry(getStarted(), getDuration(), standardItemsTableQueryStatsSummary);
                return addEntry(item);
            }
            return null;
        }

        /// <summary>
        /// Unlike the guarded checkpoints, this one always adds an entry, even when all four counts
        /// are zero.
        /// </summary>
        public BaseStatEntry CheckPoint_ReadItemsForFeaturesThatInheritsBaseFeature(int noOfFeaturesAllItemsRead, int noOfFeatureOnlyAddressedRead, int noOfItems, int noOfValues) {
            BaseStatEntry item = new ReadItemsForFeaturesThatInheritsBaseFeatureEntry(getStarted(), getDuration(), noOfFeaturesAllItemsRead, noOfFeatureOnlyAddressedRead, noOfItems, noOfValues);
            return addEntry(item);
        }

        /// <summary>
        /// Also unguarded: an entry is added even for zero inserts and zero updates.
        /// </summary>
        public BaseStatEntry CheckPoint_CreateAndAssignFeaturesIndentityInheritingFromBase(int itemsInserted, int itemsUpdated) {
            BaseStatEntry item = new CreateAndAssignFeaturesIndentityInheritingFromBaseEntry(getStarted(), getDuration(), itemsInserted, itemsUpdated);
            return addEntry(item);
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the base method of the same name, so
        /// calls made through IStandardItemsStatistics reach the CommonStatistics lock checkpoint.
        /// </summary>
        BaseStatEntry IStandardItemsStatistics.CheckPoint_AcquireLock(int noOfAttempts, int maxNoOfImportersAhead) {
            return base.CheckPoint_AcquireLock(noOfAttempts, maxNoOfImportersAhead);
        }

        /// <summary>
        /// Forwards to the base release checkpoint in the same way as AcquireLock.
        /// </summary>
        BaseStatEntry IStandardItemsStatistics.CheckPoint_ReleaseLock() {
            return base.CheckPoint_ReleaseLock();
        }
    }

}
