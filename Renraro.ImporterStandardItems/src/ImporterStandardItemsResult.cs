/*
 * Holds the result of a standard-items import on top of CommonImporterResult: ids of inserted and
 * updated items, binary upload statistics, created selectable items and a warning count. The
 * counts are derived on each read from the stored lists and objects rather than kept separately.
 * ToDisplayString picks which figures to show from the operating mode.
 */
using System.Collections.Generic;
using FluentFTP.Helpers;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterStandardItems;


namespace Renraro.ImporterStandardItems {
	public class ImporterStandardItemsResult : CommonImporterResult {
		public OperatingMode OperatingMode { get; }

		public List<int> ItemIdsInserted { get; }

		public int ItemsInserted => ItemIdsInserted.Count;

		public List<int> ItemIdsUpdated { get; }

		public int ItemsUpdated => ItemIdsUpdated.Count;

		public BinaryProviderStats BinaryProviderStats { get; }

		public int BinariesUploaded => BinaryProviderStats.UploadedCount;

		public int BinariesHandled => BinaryProviderStats.TotalCount;

		public int SelectableItemsCreated => CreatedSelectablesFeatureItemIdMap.ItemCount;

		public readonly SelectableFeatureItemIdMap CreatedSelectablesFeatureItemIdMap;

		public int NoOfWarnings { get; }

		public ImporterStandardItemsResult(OperatingMode operatingMode, List<int> itemIdsInserted, List<int> itemIdsUpdated, BinaryProviderStats binaryProviderStats, SelectableFeatureItemIdMap createdSelectablesFeatureItemIdMap, int noOfWarnings) {
			OperatingMode = operatingMode;
			ItemIdsInserted = itemIdsInserted;
			ItemIdsUpdated = itemIdsUpdated;
			BinaryProviderStats = binaryProviderStats;
			CreatedSelectablesFeatureItemIdMap = createdSelectablesFeatureItemIdMap;
			NoOfWarnings = noOfWarnings;
		}

		/// <summary>
		/// Compact log form, for example "INS: 3 UPD: 2: BINUPL: 1".
		/// </summary>
		public override string ToString() {
			string result = $"INS: {ItemsInserted} UPD: {ItemsUpdated}: BINUPL: {BinariesUploaded}";
			return result;
		}
		public override string ToDisplayString() {
			var strings = new List<string>();

			// ImportAll yields four parts, ImportAllExceptBinaries three (no binaries) and
			// ImportBaseItemsOnly two; any other mode yields none.
			if (OperatingMode == OperatingMode.ImportAll || OperatingMode == OperatingMode.ImportAllExceptBinaries || OperatingMode == OperatingMode.ImportBaseItemsOnly) {
				strings.Add($"Base Items inserted/updated: {ItemsInserted}/{ItemsUpdated}");
				strings.Add($"Selectable items inserted: {SelectableItemsCreated}");
			}

			if (OperatingMode == OperatingMode.ImportAll) {
				strings.Add($"Binaries handled/uploaded: {BinariesHandled}/{BinariesUploaded}");
			}

			if (OperatingMode == OperatingMode.ImportAll || OperatingMode == OperatingMode.ImportAllExceptBinaries) {
				strings.Add($"Number of warnings: {NoOfWarnings}");
			}

			// The ?? "" keeps the display string non-null even if the join returns null.
			string result = Strings.Join(strings, ", ") ?? "";
			return result;
		}
	}
}
