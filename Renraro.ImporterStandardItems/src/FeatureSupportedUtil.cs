/*
 * Picks the features a standard-items import may use for a given role: base feature, key feature
 * or target feature of a mapping. GetStandardItemsImportSupportedCFeatures takes either every
 * cached feature or only those tied to a base feature, and filters them through
 * isFeatureSupportedByStandardItemsImporter. It returns them in a distinct list led by the base
 * feature. The filter applies common rules first and then rules for the role, with data type
 * support decided by DataTypeSupportedUtil for the standard-items importer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Api;
using Renraro.ImporterCommon;
using Renraro.Model;
using Lorviro.Dal;

namespace Renraro.ImporterStandardItems {
	public static class FeatureSupportedUtil {
		public static IEnumerable<ICFeature> GetStandardItemsImportSupportedCFeatures(ICache cache, FeatureListKind featureListKind, FeatureSupportKind featureKind, ICFeature baseCFeature = null) {
			if (featureListKind != FeatureListKind.AllFeatures && baseCFeature == null)
				throw new ArgumentNullException("baseCFeature", "When featureListKind is not AllFeatures, a baseCFeature must be provided.");

			// Outside the AllFeatures case, the candidates are only features linked to the base
			// feature's ID through single-value config choices.
			List<ICFeature> cFeatures = featureListKind == FeatureListKind.AllFeatures ? cache.Features.ToList() : cache.Configs.GetAllFeaturesMatchingConfigChoices(new List<int> { baseCFeature.ID }, new List<ConfigChoice> { ConfigChoice.SingleValue });
			var resultSet = new DistinctList<ICFeature>( new FeatureBaseEqualityComparer() );
			// The base feature is added before filtering, so it is in the result even when it
			// would fail the filter itself.
			if ( baseCFeature != null )
				resultSet.Add( baseCFeature );
			resultSet.AddRange( cFeatures.Where( cf => isFeatureSupportedByStandardItemsImporter( cf, featureKind ) ) );
			return resultSet;
		}

		static bool isFeatureSupportedByStandardItemsImporter(ICFeature cFeature, FeatureSupportKind supportKind) {
			// all types of features supported by importer
			bool result =
				cFeature.ID >= 100 &&
				isDataTypeSupportedByStandardItemsImport( cFeature.DataType, cFeature.SelectValues ) &&
				cFeature.RemoteID == 0 &&
				cFeature.ReadOnly == false;

			switch ( supportKind ) {
				case FeatureSupportKind.BaseFeature:
					// A base feature must be selectable and must be its own base, that is,
					// BaseFeatureID equals ID.
					result &= cFeature.SelectValues && cFeature.BaseFeatureID == cFeature.ID;
					break;
				case FeatureSupportKind.KeyFeature:
					result &= !cFeature.SelectValues &&
						DataTypeSupportedUtil.IsStandardSupportedKeyDataType(cFeature.DataType) &&
						cFeature.Inheritable == false;
					break;
				case FeatureSupportKind.ImportToFeature:
					break; // nothing to do, all kinds of features supported
				default:
					throw new Exception($"Unknown {nameof(SupportKind)} '{supportKind}'");
			}

			return result;
		}

		public static bool isDataTypeSupportedByStandardItemsImport(DataType dataType, bool isSelectable) {
			var result = DataTypeSupportedUtil.GetSupportedKind(ImporterKind.StandardItems, dataType, isSelectable) == SupportKind.SupportedForImport;
			return result;
		}
    }
}
