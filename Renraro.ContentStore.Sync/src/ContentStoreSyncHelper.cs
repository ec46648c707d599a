/*
 * Copies local item data, categories, feature settings and binary files into a remote content
 * store through five API clients that are each created on first use. A run resolves the tenant's
 * stores, checks the store count against the license, and then handles each store in turn: it
 * validates the category feature, pushes category changes, refreshes the feature list of every
 * remote item configuration, and pushes created, updated or removed item data. File references
 * found while mapping items go into one list shared across all stores, and those files are
 * uploaded or have their metadata updated only after every store is done. A store that fails is
 * logged and counted, and the run goes on. The public create and update methods apply the same
 * feature rules to a configuration before sending it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renraro.Lib.Exceptions;
using Microsoft.Extensions.Logging;
using Renraro.Api;
using Renraro.Assets.Binaries;
using Renraro.Lib;
using Renraro.Lib.Standard.Utils;
using Renraro.Logging;
using Renraro.Model;
using Renraro.Model.Binaries;
using Renraro.Security;
using Renraro.Utils;
using Renraro.Web;
using Lorviro;
using Lorviro.Api.Queries;
using Lorviro.Dal;
using Lorviro.Sql;
using Polly;

namespace Renraro.ContentStore.Sync
{
	/// <summary>
	/// Every public method gets its remote clients through the lazy fields. All sync state other
	/// than the clients is passed between methods as parameters, with one exception: the file list
	/// is filled during item mapping and read once at the end of a run.
	/// </summary>
	public class ContentStoreSyncHelper : IContentStoreSyncHelper
	{
		private readonly ISesInfo _sesInfo;
		private readonly ILogger _logger;
		/// <summary>
		/// Each client is built on the first read of Value, and later reads await the same task.
		/// Because the factory is an async lambda, a failed creation is stored in that task, so
		/// every later await rethrows the same failure.
		/// </summary>
		private readonly Lazy<Task<ContentStoreApi>> _contentStoreApi;
		private readonly Lazy<Task<ContentStoreItemApi>> _contentStoreItemApi;
		private readonly Lazy<Task<ContentStoreFileApi>> _contentStoreFileApi;
		private readonly Lazy<Task<ContentStoreItemDataApi>> _contentStoreItemDataApi;
		private readonly Lazy<Task<ContentStoreCategoryApi>> _contentStoreCategoryApi;

		/// <summary>
		/// The clients are bound to the tenant id from the license. SyncContentStoresAsync, by
		/// contrast, looks up stores with the tenantId argument it receives.
		/// </summary>
		public ContentStoreSyncHelper(ISesInfo sesInfo, ContentStoreCredentials credentials, ILogger logger = null)
		{
			ArgumentValidation.ThrowIfNull(sesInfo, nameof(sesInfo));
			ArgumentValidation.ThrowIfNull(credentials, nameof(credentials));

			// ContentStoreTenantId is nullable, so both null and Guid.Empty are rejected before
			// any client factory captures the value.
			var tenantId = sesInfo.License.ContentStoreTenantId;
			if (tenantId is null || tenantId == Guid.Empty)
			{
				throw new ArgumentException("tenantId cannot be null or empty");
			}

			_sesInfo = sesInfo;
			// Without an injected logger, a class-scoped logger from the shared factory is used.
			// The clients receive this same logger when they are created.
			_logger = logger ?? LoggerFactory.Instance.CreateLogger<ContentStoreSyncHelper>();
			// No network or creation work happens here. Each factory runs only when its client is
			// first awaited.
			_contentStoreApi = new Lazy<Task<ContentStoreApi>>(async () => await ContentStoreApi.Create(tenantId, credentials, _logger));
			_contentStoreItemApi = new Lazy<Task<ContentStoreItemApi>>(async () => await ContentStoreItemApi.Create(tenantId, credentials, _logger));
			_contentStoreFileApi = new Lazy<Task<ContentStoreFileApi>>(async () => await ContentStoreFileApi.Create(tenantId, credentials, _logger));
			_contentStoreCategoryApi = new Lazy<Task<ContentStoreCategoryApi>>(async () => await ContentStoreCategoryApi.Create(tenantId, credentials, _logger));
			_contentStoreItemDataApi = new Lazy<Task<ContentStoreItemDataApi>>(async () => await ContentStoreItemDataApi.Create(tenantId, credentials, _logger));
		}

		#region IContentStoreSyncHelper

		/// <summary>
		/// Synchronizes every store the remote service lists for the tenant, because null ids mean
		/// no filter in getTenantStores. The result is the number of stores that failed, so 0 also
		/// covers the case where no stores exist.
		/// </summary>
		public async Task<int> SyncContentStoresAsync(Guid tenantId, ILorviroLicense license, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(tenantId, nameof(tenantId));

			var tenantStores = await getTenantStores(tenantId, null, cancellationToken);
			if (tenantStores == null || tenantStores.Stores.Count == 0)
			{
				_logger.LogInformation("No stores found to synchronize");
				return 0;
			}

			// A license exception thrown by the private overload is not caught here and reaches
			// the caller.
			return await SyncContentStoresAsync(tenantId, tenantStores.Stores, tenantStores.Limits, license, cancellationToken);
		}

		/// <summary>
		/// Limits the run to the given store ids. An empty sequence makes getTenantStores return
		/// null, so the method logs and returns 0 without checking the license.
		/// </summary>
		public async Task<int> SyncContentStoresAsync(Guid tenantId, IEnumerable<Guid> contentStoreIds, ILorviroLicense license, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(tenantId, nameof(tenantId));
			ArgumentValidation.ThrowIfNull(contentStoreIds, nameof(contentStoreIds));

			var tenantStores = await getTenantStores(tenantId, contentStoreIds, cancellationToken);
			if (tenantStores == null || tenantStores.Stores.Count == 0)
			{
				_logger.LogInformation("No stores found to synchronize");
				return 0;
			}

			return await SyncContentStoresAsync(tenantId, tenantStores.Stores, tenantStores.Limits, license, cancellationToken);
		}

		/// <summary>
		/// Loads the store so its category feature and data languages are known, then changes the
		/// passed configuration in place before the create call. A missing store raises
		/// NotFoundException, and a store with no category feature raises
		/// InvalidOperationException.
		/// </summary>
		public async Task<Guid> CreateItemConfiguration(Guid contentStoreId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNull(itemConfiguration, nameof(itemConfiguration));
			ArgumentValidation.ThrowIfNullOrEmpty(contentStoreId, nameof(contentStoreId));

			var contentStore = await getContentStore(contentStoreId, cancellationToken);
			// The return value of enrichItemConfiguration is ignored here. The configuration is
			// sent whether or not the enrichment changed anything.
			enrichItemConfiguration(_sesInfo.Cache, contentStore, itemConfiguration);

			var itemApi = await _contentStoreItemApi.Value;
			return await itemApi.CreateItemConfiguration(contentStoreId, itemConfiguration, cancellationToken);
		}

		/// <summary>
		/// Follows the same steps as CreateItemConfiguration but calls update. The caller's
		/// configuration object is changed in place before it is sent.
		/// </summary>
		public async Task UpdateItemConfiguration(Guid contentStoreId, Guid itemConfigurationId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNull(itemConfiguration, nameof(itemConfiguration));
			ArgumentValidation.ThrowIfNullOrEmpty(contentStoreId, nameof(contentStoreId));
			ArgumentValidation.ThrowIfNullOrEmpty(itemConfigurationId, nameof(itemConfigurationId));

			var contentStore = await getContentStore(contentStoreId, cancellationToken);
			enrichItemConfiguration(_sesInfo.Cache, contentStore, itemConfiguration);

			var itemApi = await _contentStoreItemApi.Value;
			await itemApi.UpdateItemConfiguration(contentStoreId, itemConfigurationId, itemConfiguration, cancellationToken);
		}

		#endregion

		#region getTenantStores

		/// <summary>
		/// Returns null when the tenant has no stores or when the filter is an empty sequence, and
		/// both callers treat null as nothing to sync. Otherwise the returned object's Stores list
		/// is narrowed to the requested ids. Example: remote stores {A, B} with ids {B, C} logs a
		/// warning naming C and leaves Stores as [B].
		/// </summary>
		private async Task<TenantStores> getTenantStores(Guid tenantId, IEnumerable<Guid> contentStoreIds, CancellationToken cancellationToken)
		{
			var api = await _contentStoreApi.Value;
			var tenantStores = await api.GetTenantStores(tenantId, cancellationToken);
			if (tenantStores == null || tenantStores.Stores.Count == 0)
			{
				return null;
			}

			if (contentStoreIds != null)
			{
				if (!contentStoreIds.Any())
				{
					return null;
				}

				// A set of the remote ids lets each requested id be tested without scanning the
				// store list again.
				var existingContentStoreIds = new HashSet<Guid>(tenantStores.Stores.Select(s => s.Id));
				var contentStoreIdsNotFound = contentStoreIds?.Where(id => !existingContentStoreIds.Contains(id));
				if (contentStoreIdsNotFound.Any())
				{
					_logger.LogWarning("The following Content Store Ids were not found and will be skipped: " + string.Join(", ", contentStoreIdsNotFound));
				}

				// Replaces the list on the fetched object itself, so Limits and the other values
				// on the same object stay as the service returned them.
				tenantStores.Stores = tenantStores.Stores.Where(s => contentStoreIds.Contains(s.Id)).ToList();
			}

			return tenantStores;
		}

		#endregion

		#region SyncContentStoresAsync

		/// <summary>
		/// The license is checked against the store count before any store is touched, and a
		/// license failure propagates to the public caller. Stores run one after another. All of
		/// them add to filesToUpdate, which updateFiles handles once at the end. The return value
		/// counts stores that reported failure or threw.
		/// </summary>
		private async Task<int> SyncContentStoresAsync(Guid tenantId, IEnumerable<TenantStore> contentStores, TenantLimits limits, ILorviroLicense license, CancellationToken cancellationToken)
		{
			validateLicense(license, contentStores.Count());

			_logger.LogInformation($"Synchronizing {contentStores.Count()} content stores");

			// One limit serves two purposes: ContentStoreDataMapper receives it during item
			// mapping, and uploadFiles uses it to skip oversized binaries.
			var maxFileSize = limits.MaxFileSize;

			var filesToUpdate = new List<ContentStoreFileMetadata>();
			var failed = 0;
			foreach (var contentStore in contentStores)
			{
				try
				{
					_logger.LogInformation(contentStore.Name + " - synchronizing items for content store");
					var success = await syncContentStoreAsync(contentStore, filesToUpdate, maxFileSize, cancellationToken);
					if (success)
					{
						_logger.LogInformation(contentStore.Name + " - successfully synchronized items for content store");
					}
					else
					{
						_logger.LogWarning(contentStore.Name + " - failed to synchronize items for content store");
						// syncContentStoreAsync catches its own exceptions and returns false, so
						// most store failures are counted on this branch rather than in the catch
						// below.
						failed++;
					}

					// Cancellation is checked between stores, so a store already in progress
					// finishes its current step before the token is observed here.
					cancellationToken.ThrowIfCancellationRequested();
				}
				catch (Exception e)
				{
					_logger.LogWarning(e, contentStore.Name + " - failed to synchronize content store. " + e.Message);
					failed++;
				}
			}

			_logger.LogInformation("Synchronizing binaries");
			// Files are processed even when some stores failed. Any files collected before a store
			// failed are still uploaded.
			await updateFiles(tenantId, filesToUpdate, maxFileSize, cancellationToken);

			_logger.LogInformation("Synchronization for content stores is complete");
			return failed;
		}

		#region updateContentStore

		/// <summary>
		/// A null result from the API is turned into NotFoundException, so callers never have to
		/// handle a null store.
		/// </summary>
		private async Task<GetContentStore> getContentStore(Guid contentStoreId, CancellationToken cancellationToken)
		{
			var api = await _contentStoreApi.Value;
			var contentStore = await api.Get(contentStoreId, cancellationToken);
			if (contentStore == null)
			{
				throw new NotFoundException($"Content Store {contentStoreId} was not found");
			}

			return contentStore;
		}

		/// <summary>
		/// Applies four steps in order. First the main features are added, then the category
		/// feature, then features outside the base feature's shared configuration are removed, and
		/// finally the surviving entries are filled from the cache. The removal step keeps the main
		/// and category features, so entries added by the first two steps survive it. Filling runs
		/// last so that those injected entries also get names, types and sync tokens.
		/// </summary>
		internal static bool enrichItemConfiguration(ICache cache, GetContentStore contentStore, ItemConfiguration itemConfiguration)
		{
			// Both the category-inclusion step and the removal step need this id, so its absence
			// stops the whole enrichment before any change is made.
			if (contentStore.CategoryFeatureId is null)
			{
				throw new InvalidOperationException("Content Store " + contentStore.Name + " does not have a category feature specified.");
			}

			var hasChanges = false;

			// Compound |= on bool always evaluates the right side, so every step runs even after
			// an earlier step has already reported a change.
			hasChanges |= ensureMainFeaturesAreExposed(itemConfiguration.MainFeatures, itemConfiguration.Features);
			hasChanges |= ensureCategoryFeatureIsIncluded(itemConfiguration.Features, contentStore.CategoryFeatureId.Value);
			hasChanges |= removeFeaturesNotInConfiguration(cache, contentStore.CategoryFeatureId.Value, itemConfiguration.MainFeatures, itemConfiguration.Features);
			hasChanges |= updateFeatureConfigurations(cache, itemConfiguration.MainFeatures.BaseFeature, itemConfiguration.Features, contentStore.DataLanguages);

			return hasChanges;
		}

		/// <summary>
		/// Leaves the list alone when it is null. Because the injected entry has Expose false,
		/// getFeatureIdsToSelect is what guarantees the category column is still queried.
		/// </summary>
		internal static bool ensureCategoryFeatureIsIncluded(ICollection<Feature> features, int categoryFeatureId)
		{
			// Ensure the category feature is always included/configured
			if (features != null && !features.Any(f => f.FeatureId == categoryFeatureId))
			{
				// The category feature is not specified - inject it into the configuration
				features.Add(new Feature
				{
					FeatureId = categoryFeatureId,
					Expose = false
				});

				return true;
			}

			return false;
		}

		/// <summary>
		/// Adds only the main features that are missing from the list. An existing entry for a main
		/// feature with Expose false is left as it is. Ids of zero or below mean the slot is unset
		/// and are skipped. Example: base 5, title 0, features [] gives [5(exposed)] and returns
		/// true.
		/// </summary>
		internal static bool ensureMainFeaturesAreExposed(ItemMainFeatures mainFeatures, ICollection<Feature> features)
		{
			if (mainFeatures == null || features == null)
			{
				return false;
			}

			var hasChanges = false;

			// Ensure base feature is exposed
			if (mainFeatures.BaseFeature > 0 && !features.Any(f => f.FeatureId == mainFeatures.BaseFeature))
			{
				features.Add(new Feature { FeatureId = mainFeatures.BaseFeature, Expose = true });
				hasChanges = true;
			}

			// Ensure primary image is exposed
			if (mainFeatures.PrimaryImageFeature > 0 && !features.Any(f => f.FeatureId == mainFeatures.PrimaryImageFeature))
			{
				features.Add(new Feature { FeatureId = mainFeatures.PrimaryImageFeature, Expose = true });
				hasChanges = true;
			}

			// Ensure title is exposed
			if (mainFeatures.TitleFeature > 0 && !features.Any(f => f.FeatureId == mainFeatures.TitleFeature))
			{
				features.Add(new Feature { FeatureId = mainFeatures.TitleFeature, Expose = true });
				hasChanges = true;
			}

			// Ensure subtitle is exposed
			if (mainFeatures.SubTitleFeature > 0 && !features.Any(f => f.FeatureId == mainFeatures.SubTitleFeature))
			{
				features.Add(new Feature { FeatureId = mainFeatures.SubTitleFeature.Value, Expose = true });
				hasChanges = true;
			}

			return hasChanges;
		}

		#endregion

		#region validateLicense

		/// <summary>
		/// Rejects a license with no content store tenant, and rejects a store count above the
		/// licensed number unless the license is unlimited. Example: 3 stores against
		/// NumberOfContentStores 2 throws, while 2 against 2 passes.
		/// </summary>
		private void validateLicense(ILorviroLicense license, int contentStoreCount)
		{
			if (license.ContentStoreTenantId == null || license.ContentStoreTenantId == Guid.Empty)
			{
				throw new ContentStoreLicenseException("Invalid license for Content Store. Content Store TenantId is not configured.");
			}

			if (!license.UnlimitedContentStores && contentStoreCount > license.NumberOfContentStores)
			{
				throw new ContentStoreLicenseException("You have exceeded the number of licensed Content Stores. " + $"{contentStoreCount} store(s) were found, but only {license.NumberOfContentStores} store(s) were licensed.\r\n" + "Synchronization of Content Stores is stopped");
			}
		}

		#endregion

		#region syncContentStoreAsync

		/// <summary>
		/// Runs validation, then categories, then item data. Categories go first because
		/// getItemDatasAndFilesToUpdate fetches the remote categories again after this step, so
		/// newly created categories are visible when items are mapped. Any exception, including
		/// cancellation, becomes false with a warning.
		/// </summary>
		private async Task<bool> syncContentStoreAsync(TenantStore contentStore, List<ContentStoreFileMetadata> filesToUpdate, long maxFileSize, CancellationToken cancellationToken)
		{
			try
			{
				_logger.LogInformation(contentStore.Name + " - validating content store");
				// The feature resolved here is passed on to both the category query and the item
				// query, so it is looked up in the cache only once per store.
				validateContentStore(contentStore, out ICFeature categoryCFeature);

				cancellationToken.ThrowIfCancellationRequested();

				_logger.LogInformation(contentStore.Name + " - synchronizing categories");
				await updateCategories(contentStore, categoryCFeature, cancellationToken);

				cancellationToken.ThrowIfCancellationRequested();

				await updateItemData(contentStore, categoryCFeature, filesToUpdate, maxFileSize, cancellationToken);

				return true;
			}
			catch (Exception e)
			{
				_logger.LogWarning(e, contentStore.Name + " - failed to synchronize content store. " + e.Message);
				return false;
			}
		}

		/// <summary>
		/// Applies the same four feature steps as enrichItemConfiguration to a configuration
		/// already stored remotely, and sends an update only when one of them changed something.
		/// CategoryFeatureId.Value is read without a check because validateContentStore has already
		/// rejected a null id for this store.
		/// </summary>
		private async Task updateFeatureInformation(TenantStore contentStore, GetItemConfiguration contentStoreItem, IEnumerable<string> languages, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNull(contentStoreItem, nameof(contentStoreItem));
			ArgumentValidation.ThrowIfNull(languages, nameof(languages));

			var hasChanges = false;

			hasChanges |= ensureMainFeaturesAreExposed(contentStoreItem.MainFeatures, contentStoreItem.Features);
			hasChanges |= ensureCategoryFeatureIsIncluded(contentStoreItem.Features, contentStore.CategoryFeatureId.Value);
			hasChanges |= removeFeaturesNotInConfiguration(_sesInfo.Cache, contentStore.CategoryFeatureId.Value, contentStoreItem.MainFeatures, contentStoreItem.Features);
			hasChanges |= updateFeatureConfigurations(_sesInfo.Cache, contentStoreItem.MainFeatures.BaseFeature, contentStoreItem.Features, languages);

			if (!hasChanges)
			{
				return;
			}

			// The update object carries only the changed feature list, taken from the remote
			// configuration that was just adjusted.
			var itemWithUpdatedFeatures = new ItemConfiguration
			{
				Features = contentStoreItem.Features
			};

			var apiClient = await _contentStoreItemApi.Value;
			await apiClient.UpdateItemConfiguration(contentStore.Id, contentStoreItem.Id, itemWithUpdatedFeatures, cancellationToken);
		}

		/// <summary>
		/// Wraps the remote category list in a container, which the category sync and the item
		/// mapper both use for lookups by category id.
		/// </summary>
		private async Task<ExistingCategoriesContainer> getExistingCategoriesContainer(Guid contentStoreId, CancellationToken cancellationToken)
		{
			var apiClient = await _contentStoreCategoryApi.Value;
			var existingCategories = await apiClient.GetCategories(contentStoreId, cancellationToken);
			var container = new ExistingCategoriesContainer(existingCategories);
			return container;
		}

		/// <summary>
		/// Throws when the store id or category feature id is missing, or when the cache has no
		/// feature with that id. On success the out parameter holds the cached feature that later
		/// steps query.
		/// </summary>
		private void validateContentStore(TenantStore contentStore, out ICFeature categoryCFeature)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(contentStore.Id, nameof(contentStore.Id));
			ArgumentValidation.ThrowIf(contentStore.CategoryFeatureId == null, "CategoryFeatureId", "The Category Feature is not set.");

			categoryCFeature = _sesInfo.Cache.Features.GetByID(contentStore.CategoryFeatureId.Value);
			if (categoryCFeature == null)
			{
				throw new NotFoundException($"The Category Feature Id {contentStore.CategoryFeatureId} cannot be found.");
			}
		}

		#endregion

		#region updateCategories

		/// <summary>
		/// Builds one change list from two passes. The first pass covers each remote category
		/// together with its local row, if there is one. The second covers local categories that
		/// have no remote counterpart. ContentStoreDataMapper decides the operation for each pair,
		/// and null results are dropped as having nothing to send.
		/// </summary>
		private async Task updateCategories(TenantStore contentStore, ICFeature categoryCFeature, CancellationToken cancellationToken)
		{
			// Local categories are the items of the category feature, loaded in the store's data
			// languages.
			var categoryPTable = getCategoriesFromDatabase(categoryCFeature, contentStore.DataLanguages);

			var remoteCategories = await getExistingCategoriesContainer(contentStore.Id, cancellationToken);
			var categoriesToUpdate = new List<Category>();
			foreach (var remoteCategory in remoteCategories)
			{
				var pCategory = categoryPTable.Rows.FindByID(remoteCategory.CategoryId);
				var categoryToUpdate = ContentStoreDataMapper.ToCategoryModel(pCategory, remoteCategory);
				if (categoryToUpdate != null)
				{
					categoriesToUpdate.Add(categoryToUpdate);
				}
			}

			// Remaining local categories
			foreach (var pCategory in categoryPTable.Rows)
			{
				if (!remoteCategories.ContainsCategoryId(pCategory.ItemID))
				{
					var categoryToUpdate = ContentStoreDataMapper.ToCategoryModel(pCategory, null);
					if (categoryToUpdate != null)
					{
						categoriesToUpdate.Add(categoryToUpdate);
					}
				}
			}

			await updateCategories(contentStore, categoriesToUpdate, cancellationToken);
		}

		/// <summary>
		/// Sends all category changes in one call after logging how many creates, updates and
		/// removals it holds. An empty list ends without calling the API.
		/// </summary>
		private async Task updateCategories(TenantStore contentStore, IEnumerable<Category> categoriesToUpdate, CancellationToken cancellationToken)
		{
			if (!categoriesToUpdate.Any())
			{
				_logger.LogInformation(contentStore.Name + " - no categories found to synchronize");
				return;
			}

			_logger.LogInformation($"{contentStore.Name} - synchronizing {categoriesToUpdate.Count()} categories - (Create {categoriesToUpdate.Count(i => i.Operation == OperationType.Create)}, Update {categoriesToUpdate.Count(i => i.Operation == OperationType.Update)}, Remove {categoriesToUpdate.Count(i => i.Operation == OperationType.Remove)})");
			var apiClient = await _contentStoreCategoryApi.Value;
			await apiClient.UpdateCategories(contentStore.Id, categoriesToUpdate, cancellationToken);
		}

		#endregion

		#region updateItemData

		/// <summary>
		/// Maps each focused local row to an item data change, passing in its remote counterpart if
		/// one exists. Remote items that match no focused row are then mapped with a null row.
		/// Example: remote {1, 2, 3} and focused {2, 4} maps 2 and 4 with rows, and 1 and 3
		/// without. The mapper also adds file metadata to files. An item that throws is logged and
		/// skipped.
		/// </summary>
		private IEnumerable<ItemData> getItemDatasAndFilesToSync(TenantStore contentStore, IPTable renraroItems, ExistingItemDataContainer existingItemDatas, IFeature categoryFeature, ExistingCategoriesContainer existingCategoriesContainer, List<ContentStoreFileMetadata> files, MissingFileNameContainer missingFileNameContainer, long maxFileSize)
		{
			var itemDatasToUpdate = new List<ItemData>();

			// Only rows with InFocus are synced. Rows outside focus count as absent, so their
			// remote data is handled in the second loop.
			var focusedRows = renraroItems.Rows.Where(r => r.InFocus);
			foreach (var pItem in focusedRows)
			{
				try
				{
					// The result of TryGetValue is ignored. A row with no remote counterpart is
					// passed in with a null existing item data.
					existingItemDatas.TryGetValue(pItem.ItemID, out var existingItemData);
					var contentStoreItemData = ContentStoreDataMapper.ToItemDataModel(pItem, existingItemData, existingCategoriesContainer, categoryFeature, files, missingFileNameContainer, maxFileSize);
					if (contentStoreItemData != null)
					{
						itemDatasToUpdate.Add(contentStoreItemData);
					}
				}
				catch (Exception e)
				{
					_logger.LogWarning(e, $"{contentStore.Name} - error synchronizing item {pItem.ItemID} (base {pItem.FeatureBase?.ID}). {e.Message}");
				}
			}

			// Except yields each remote item id at most once, even if the remote list repeated it.
			var remainingOldItemIds = existingItemDatas.Select(i => i.ItemId).Except(focusedRows.Select(r => r.ItemID));
			foreach (var oldItemId in remainingOldItemIds)
			{
				try
				{
					existingItemDatas.TryGetValue(oldItemId, out var existingItemData);
					var contentStoreItemData = ContentStoreDataMapper.ToItemDataModel(null, existingItemData, existingCategoriesContainer, categoryFeature, files, missingFileNameContainer, maxFileSize);
					if (contentStoreItemData != null)
					{
						itemDatasToUpdate.Add(contentStoreItemData);
					}
				}
				catch (Exception e)
				{
					_logger.LogWarning(e, $"{contentStore.Name} - error marking item {oldItemId} for removal in content store. {e.Message}");
				}
			}

			return itemDatasToUpdate;
		}

		/// <summary>
		/// Queries the Value feature of every item in the category feature, in the given languages,
		/// as XML of the form Query, Select with a languages attribute, Feature id="Value", and
		/// From with the feature name and the Item repository.
		/// </summary>
		private IPTable getCategoriesFromDatabase(ICFeature categoryCFeature, IEnumerable<string> languages)
		{
			var xElement = new XElement("Query",
				new XElement("Select",
					new XAttribute("languages", string.Join(",", languages)),
					new XElement("Feature", new XAttribute("id", "Value"))),
				new XElement("From", new XAttribute("id", categoryCFeature.Name), new XAttribute("repository", Lorviro.Api.Queries.Repository.Item))
			);

			var query = new PXmlQuery(xElement);
			var pTable = _sesInfo.DAL.Table.ExecuteQuery(query);
			return pTable;
		}

		/// <summary>
		/// Handles every remote item configuration of the store in order. Unlike the item-level
		/// handlers, the catch rethrows, so one failing configuration stops the remaining ones and
		/// the store is reported as failed. Cancellation is checked after each configuration.
		/// </summary>
		private async Task updateItemData(TenantStore contentStore, ICFeature categoryCFeature, List<ContentStoreFileMetadata> filesToUpdate, long maxFileSize, CancellationToken cancellationToken)
		{
			var apiClient = await _contentStoreItemApi.Value;
			var existingItems = await apiClient.GetItemConfigurations(contentStore.Id, cancellationToken);
			foreach (var itemConfiguration in existingItems)
			{
				try
				{
					_logger.LogInformation($"{contentStore.Name} - synchronizing data for base feature {itemConfiguration.MainFeatures.BaseFeature}");

					// Sanity check
					await updateFeatureInformation(contentStore, itemConfiguration, contentStore.DataLanguages, cancellationToken);
					// This check requires SimpleFilters to be non-null, while
					// getRenraroItemsFilter also copes with null simple filters.
					if (string.IsNullOrWhiteSpace(itemConfiguration.ItemFilters.AdvancedFilter) && itemConfiguration.ItemFilters.SimpleFilters.Count == 0)
					{
						// No filters - sync nothing
						_logger.LogWarning($"{contentStore.Name} - cannot synchronize data for base feature {itemConfiguration.MainFeatures.BaseFeature}. Item Filter has not been configured.");
						// Skipping here avoids the ArgumentException that getRenraroItemsFilter
						// raises for an empty filter. Feature information has still been refreshed
						// above.
						continue;
					}

					// filesToUpdate is the run-wide list, so file references from this
					// configuration join those from earlier stores.
					var itemDataToUpdate = await getItemDatasAndFilesToUpdate(contentStore, itemConfiguration, contentStore.DataLanguages, categoryCFeature, filesToUpdate, maxFileSize, cancellationToken);
					await updateItemDatas(contentStore, itemConfiguration, itemDataToUpdate, cancellationToken);
				}
				catch (Exception e)
				{
					_logger.LogWarning(e, $"{contentStore.Name} - error updating item data for base feature '{itemConfiguration.MainFeatures.BaseFeature}'. {e.Message}");
					throw;
				}

				cancellationToken.ThrowIfCancellationRequested();
			}
		}

		/// <summary>
		/// Loads the local items first so that their binary-valued columns can be scanned for file
		/// ids. The remote item references and the refreshed category list are then fetched, and
		/// everything is handed to the mapper.
		/// </summary>
		private async Task<IEnumerable<ItemData>> getItemDatasAndFilesToUpdate(TenantStore contentStore, GetItemConfiguration contentStoreItem, IEnumerable<string> languages, ICFeature categoryCFeature, List<ContentStoreFileMetadata> filesToUpdate, long maxFileSize, CancellationToken cancellationToken)
		{
			// Load item data from Renraro
			var renraroItems = getRenraroItems(contentStoreItem, categoryCFeature, languages);
			// The category column is found by id in the query result. getFeatureIdsToSelect always
			// selects that feature, so it is part of the result.
			var categoryFeature = renraroItems.Columns.FindByID(categoryCFeature.ID);

			// Get missing file names
			var fileBinaryIds = getBinaryIdsForRelatedValueFeatures(renraroItems);
			// Ids of binaries referenced through related-value features are given to the container
			// together with a loader, so the mapper can resolve file names for them.
			var missingFileNameContainer = new MissingFileNameContainer(new MissingFileNameBinaryIdLoader(_sesInfo), fileBinaryIds);

			var apiClient = await _contentStoreItemDataApi.Value;
			var existingItems = await apiClient.GetItemDataReferences(contentStore.Id, contentStoreItem.Id, cancellationToken);
			var existingItemDatas = new ExistingItemDataContainer(existingItems);
			var existingCategoriesContainer = await getExistingCategoriesContainer(contentStore.Id, cancellationToken);
			var itemDatasToUpdate = getItemDatasAndFilesToSync(contentStore, renraroItems, existingItemDatas, categoryFeature, existingCategoriesContainer, filesToUpdate, missingFileNameContainer, maxFileSize);
			return itemDatasToUpdate;
		}

		#endregion

		#region Files

		/// <summary>
		/// Goes through every column whose feature is a related value pointing at a binary feature,
		/// and collects each non-null BinaryID from the language-invariant single values of focused
		/// rows.
		/// </summary>
		private List<Guid> getBinaryIdsForRelatedValueFeatures(IPTable pTable)
		{
			var binaryIdsMissingFileNames = new DistinctList<Guid>();
			foreach (var pTableRelatedValue in pTable.Columns.Where(c => isBinaryRelatedValue(c)))
			{
				var focusedRows = pTable.Rows.Where(r => r.InFocus);
				foreach (var focusedRow in focusedRows)
				{
					var value = focusedRow.GetValue(pTableRelatedValue);
					if (value != null)
					{
						var singles = value.GetSinglesLanguageInvariant();
						var nonNullBinaryIds = singles.Where(vs => vs.BinaryID != null).Select(vs => vs.BinaryID.Value).ToList();
						binaryIdsMissingFileNames.AddRange(nonNullBinaryIds);
					}
				}
			}

			return binaryIdsMissingFileNames.ToList();
		}

		/// <summary>
		/// A feature unknown to the cache counts as not binary. The == true comparisons turn a null
		/// from either conditional access into false.
		/// </summary>
		private bool isBinaryRelatedValue(IFeature feature)
		{
			var cFeature = _sesInfo.Cache.Features.GetByID(feature.ID);
			return cFeature?.HasRelatedFeaturesSet == true && cFeature.RelatedValue_ValueFeature?.IsBinary() == true;
		}

		/// <summary>
		/// Sends all item data changes for one configuration in one call after logging the counts
		/// per operation. An empty sequence ends without an API call.
		/// </summary>
		private async Task updateItemDatas(TenantStore contentStore, GetItemConfiguration contentStoreItem, IEnumerable<ItemData> itemsToUpdate, CancellationToken cancellationToken)
		{
			if (!itemsToUpdate.Any())
			{
				_logger.LogInformation(contentStore.Name + " - no items found to synchronize");
				return;
			}

			_logger.LogInformation($"{contentStore.Name} - synchronizing {itemsToUpdate.Count()} items - (Create {itemsToUpdate.Count(i => i.Operation == OperationType.Create)}, Update {itemsToUpdate.Count(i => i.Operation == OperationType.Update)}, Remove {itemsToUpdate.Count(i => i.Operation == OperationType.Remove)})");
			var apiClient = await _contentStoreItemDataApi.Value;
			await apiClient.UpdateItemDatas(contentStore.Id, contentStoreItem.Id, itemsToUpdate, cancellationToken);
		}

		/// <summary>
		/// Deduplicates by FileId and keeps the first entry, loads local metadata and sync tokens,
		/// and then compares the files with the tenant's existing references. Files with no
		/// matching entry are uploaded when their id is unknown, or get a metadata update when the
		/// id exists but differs. Example: A new, B known but changed, C matching gives upload [A],
		/// update [B], and C is skipped.
		/// </summary>
		private async Task updateFiles(Guid tenantId, IEnumerable<ContentStoreFileMetadata> contentStoreFiles, long maxFileSize, CancellationToken cancellationToken)
		{
			if (contentStoreFiles == null || !contentStoreFiles.Any())
			{
				_logger.LogInformation("No files found to synchronize");
				return;
			}

			// We may have multiple updates towards a single file - update it only once
			var distinctFilesSubjectToUpdate = contentStoreFiles
				.GroupBy(file => file.FileId)
				.Select(group => group.First());

			await loadBinaryMetadata(distinctFilesSubjectToUpdate);

			// Update files
			var contentStoreFileApi = await _contentStoreFileApi.Value;
			var existingFiles = await contentStoreFileApi.GetFileReferences(tenantId, cancellationToken);
			var existingFilesContainer = new ExistingFilesContainer(existingFiles);
			_logger.LogInformation($"Found {existingFilesContainer.Count} existing files");

			// ContainsMatching is checked after loadBinaryMetadata has set sizes, names and sync
			// tokens, so the comparison sees current local values.
			var filesNotFound = distinctFilesSubjectToUpdate
				.Where(file => !existingFilesContainer.ContainsMatching(file))
				.ToList();

			if (filesNotFound.Count == 0)
			{
				_logger.LogInformation("No files found to synchronize");
				return;
			}

			var filesForUpload = filesNotFound
				.Where(file => !existingFilesContainer.ContainsFileId(file.FileId))
				.ToList();

			var filesForMetadataUpdate = filesNotFound
				.Where(file => existingFilesContainer.ContainsFileId(file.FileId))
				.ToList();

			_logger.LogInformation($"Synchronizing {filesNotFound.Count} files (Upload {filesForUpload.Count}, Update {filesForMetadataUpdate.Count})");
			await uploadFiles(contentStoreFileApi, tenantId, filesForUpload, maxFileSize, cancellationToken);
			await updateMetadata(contentStoreFileApi, tenantId, filesForMetadataUpdate, maxFileSize, cancellationToken);
		}

		/// <summary>
		/// Loads metadata one file at a time and awaits each lookup in turn. A file whose binary
		/// cannot be found keeps its previous values.
		/// </summary>
		private async Task loadBinaryMetadata(IEnumerable<ContentStoreFileMetadata> contentStoreFiles)
		{
			if (contentStoreFiles == null || !contentStoreFiles.Any())
			{
				return;
			}

			_logger.LogInformation($"Loading binary metadata for {contentStoreFiles.Count()} binaries");
			foreach (var file in contentStoreFiles)
			{
				await updateFileMetadata(file);
			}
		}

		/// <summary>
		/// Fills in the name, size and optional point of interest from the primary variant of the
		/// binary. The sync token is computed last, so it covers the new values. Example: FileName
		/// "logo" with extension "png" becomes "logo.png". A focus point is set only when both
		/// coordinates exist.
		/// </summary>
		private async Task updateFileMetadata(ContentStoreFileMetadata contentStoreFile)
		{
			if (contentStoreFile == null)
			{
				return;
			}

			var binaryInfo = await _sesInfo.DAL.Binaries.GetBinaryInfoAsync(contentStoreFile.FileId, BinaryVariantState.Primary, true);
			if (binaryInfo == null)
			{
				_logger.LogWarning($"Could not load metadata for binary '{contentStoreFile.FileId}'");
				return;
			}

			contentStoreFile.FileName = binaryInfo.FileName + "." + binaryInfo.FileExtension;
			contentStoreFile.FileSize = binaryInfo.FileSize;
			if (binaryInfo.FocusPointX != null && binaryInfo.FocusPointY != null)
			{
				contentStoreFile.PointOfInterest = new Point(binaryInfo.FocusPointX.Value, binaryInfo.FocusPointY.Value);
			}

			var newContentStoreFileSyncToken = getSyncToken(contentStoreFile);
			contentStoreFile.SyncToken = newContentStoreFileSyncToken;
		}

		/// <summary>
		/// Uploads files one by one. A file larger than maxFileSize is skipped with a warning, and
		/// the progress index still counts it. Errors from a single file are logged and the loop
		/// continues. Cancellation is checked outside the try, so it stops the whole upload.
		/// </summary>
		private async Task uploadFiles(ContentStoreFileApi contentStoreFileApi, Guid tenantId, IEnumerable<ContentStoreFileMetadata> files, long maxFileSize, CancellationToken cancellationToken)
		{
			var fileCount = files.Count();
			if (fileCount == 0)
			{
				return;
			}

			_logger.LogInformation($"Uploading {fileCount} files");

			var index = 0;

			// Download and upload in try/catch blocks - a failing file does not stop the synchronization
			foreach (var contentStoreFile in files)
			{
				cancellationToken.ThrowIfCancellationRequested();
				index++;

				if (contentStoreFile.FileSize > maxFileSize)
				{
					_logger.LogWarning($"Skipping file '{contentStoreFile.FileId}' ({contentStoreFile.FileName}). File is larger than max supported file size ({DisplayHelper.BytesToDisplayString(contentStoreFile.FileSize)} / {DisplayHelper.BytesToDisplayString(maxFileSize)})");
					continue;
				}

				_logger.LogInformation($"Uploading file {index} of {fileCount} - '{contentStoreFile.FileId}' ({contentStoreFile.FileName})");
				try
				{
					// The binary stream is opened inside the retried delegate, so every attempt
					// reads a newly opened stream instead of one that an earlier attempt has
					// already consumed.
					await contentStoreFileApi.retryPolicy.ExecuteAsync(async () =>
					{
						var contentType = MimeTypes.GetMimeTypeFromFileName(contentStoreFile.FileName);

						// Prefer 'Primary' variant of file
						using (var fileStream = await _sesInfo.DAL.Binaries.GetBinaryStreamAsync(contentStoreFile.FileId, BinaryVariantState.Primary, cancellationToken))
						{
							var fileParam = new FileParameter(fileStream.Data, contentStoreFile.FileName, contentType);
							await contentStoreFileApi.CreateFile(tenantId, contentStoreFile.FileId, fileParam, contentStoreFile, cancellationToken);
						}
					});
				}
				catch (Exception e)
				{
					_logger.LogWarning(e, $"Error uploading file '{contentStoreFile.FileId}' ({contentStoreFile.FileName}). {e.Message}");
				}
			}
		}

		/// <summary>
		/// Sends only metadata for files whose id already exists remotely. Unlike uploads, there is
		/// no size check and no retry, and a failing file is logged while the rest continue.
		/// </summary>
		private async Task updateMetadata(ContentStoreFileApi contentStoreFileApi, Guid tenantId, IEnumerable<ContentStoreFileMetadata> files, long maxFileSize, CancellationToken cancellationToken)
		{
			var fileCount = files.Count();
			if (fileCount == 0)
			{
				return;
			}

			_logger.LogInformation($"Updating metadata of {fileCount} files");

			var index = 0;
			foreach (var contentStoreFile in files)
			{
				cancellationToken.ThrowIfCancellationRequested();
				index++;

				_logger.LogInformation($"Updating metadata of file {index} of {fileCount} - '{contentStoreFile.FileId}' ({contentStoreFile.FileName})");
				try
				{
					await contentStoreFileApi.UpdateFileMetadata(tenantId, contentStoreFile.FileId, contentStoreFile, cancellationToken);
				}
				catch (Exception e)
				{
					_logger.LogWarning(e, $"Error updating metadata of file '{contentStoreFile.FileId}' ({contentStoreFile.FileName}). {e.Message}");
				}
			}
		}

		#endregion

		#region getRenraroItems

		/// <summary>
		/// Queries the exposed and category features of all items under the configuration's base
		/// feature, in the given languages, with the configuration's filter as a Where element.
		/// </summary>
		private IPTable getRenraroItems(GetItemConfiguration contentStoreItem, ICFeature categoryCFeature, IEnumerable<string> languages)
		{
			var featureIds = getFeatureIdsToSelect(contentStoreItem, categoryCFeature);
			var renraroFilterElement = getRenraroItemsFilter(contentStoreItem);

			var xElement = new XElement("Query",
				new XElement("Select", new XAttribute("languages", string.Join(",", languages)), featureIds.Select(f => new XElement("Feature", new XAttribute("id", f)))),
				new XElement("From", new XAttribute("id", contentStoreItem.MainFeatures.BaseFeature), new XAttribute("repository", Lorviro.Api.Queries.Repository.Item)),
				renraroFilterElement
			);

			var query = new PXmlQuery(xElement);
			var pTable = _sesInfo.DAL.Table.ExecuteQuery(query);
			return pTable;
		}

		/// <summary>
		/// Turns the configuration's filter into a Where element. Simple filters become Clause
		/// elements with feature id, operator caption and value. An advanced filter is parsed as an
		/// XML query, and its Where clauses are serialized again. An empty filter, or an advanced
		/// filter with no clauses, raises ArgumentException that names the configuration.
		/// </summary>
		internal static XElement getRenraroItemsFilter(GetItemConfiguration contentStoreItem)
		{
			// The configuration is named by its first display name, or by its id when it has none,
			// purely for the error messages below.
			var itemName = contentStoreItem.DisplayNames?.FirstOrDefault()?.Value ?? contentStoreItem.Id.ToString();
			if (contentStoreItem.ItemFilters == null || (string.IsNullOrEmpty(contentStoreItem.ItemFilters.AdvancedFilter) && contentStoreItem.ItemFilters.SimpleFilters?.Count == 0))
			{
				throw new ArgumentException("Invalid filter for Item Configuration '" + itemName + "'. Filter is empty");
			}

			if (string.IsNullOrEmpty(contentStoreItem.ItemFilters.AdvancedFilter))
			{
				// The numeric operator is cast to ClauseOperator, and its Caption becomes the
				// operator attribute text.
				var simpleFilterElements = contentStoreItem.ItemFilters.SimpleFilters.Select(f => new XElement("Clause", new XAttribute("id", f.FeatureId), new XAttribute("operator", ((ClauseOperator)f.Operator).Caption), new XAttribute("value", f.Value)));
				return new XElement("Where", simpleFilterElements);
			}

			try
			{
				var query = new PXmlQuery(contentStoreItem.ItemFilters.AdvancedFilter, InputType.Xml);
				var whereClauses = query.Where;
				if (whereClauses == null || whereClauses.Count == 0)
				{
					throw new ArgumentException("Invalid filter for Item Configuration " + itemName + ". Filter does not specify any filtering clauses.");
				}

				var whereXml = whereClauses.ToXml("Where");
				var whereAsXml = XElement.Parse(whereXml);
				return whereAsXml;
			}
			catch (ArgumentException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new ArgumentException("Invalid filter for Item Configuration " + itemName + ". Could not parse advanced filter. " + e.Message, e);
			}
		}

		/// <summary>
		/// The category feature id comes first, followed by the ids of exposed features in
		/// configuration order. This keeps the category column in the result even though
		/// ensureCategoryFeatureIsIncluded adds that feature with Expose false.
		/// </summary>
		private static List<int> getFeatureIdsToSelect(GetItemConfiguration contentStoreItem, ICFeature categoryCFeature)
		{
			var featureIds = new DistinctList<int>();

			// Always add the category feature
			featureIds.Add(categoryCFeature.ID);

			featureIds.AddRange(contentStoreItem.Features.Where(f => f.Expose).Select(f => f.FeatureId));

			return featureIds.ToList();
		}

		/// <summary>
		/// Serializes the metadata to JSON with default options and hashes the text. Any change to
		/// a serialized property therefore changes the token that the remote file comparison relies
		/// on.
		/// </summary>
		private string getSyncToken(ContentStoreFileMetadata fileMetadata)
		{
			if (fileMetadata == null)
			{
				return null;
			}

			var fileMetadataJson = System.Text.Json.JsonSerializer.Serialize(fileMetadata, options: null);
			return HashUtil.ComputeSha256Hash(fileMetadataJson);
		}

		#endregion

		#region FeatureUpdates

		/// <summary>
		/// Keeps only the features that the cache lists for the base feature's SystemShared
		/// configuration, plus the category, base, title, subtitle and primary image features.
		/// Example: allowed {1, 2, 3}, category 9, features {1, 4, 9} removes 4 and returns true.
		/// </summary>
		internal static bool removeFeaturesNotInConfiguration(ICache cache, int categoryFeatureId, ItemMainFeatures mainFeatures, ICollection<Feature> features)
		{
			if (features == null || features.Count == 0)
			{
				return false;
			}

			// The base feature id is the only configuration owner passed to the cache lookup, and
			// SystemShared is the only choice that counts.
			var includeConfigFeatureIds = new List<int> { mainFeatures.BaseFeature };
			var includeChoicesEnum = new List<ConfigChoice> { Renraro.Model.ConfigChoice.SystemShared };

			var selectedFeatureIds = cache.Configs.GetAllFeaturesMatchingConfigChoices(includeConfigFeatureIds, includeChoicesEnum).Select(f => f.ID).ToHashSet();

			// Always keep these features
			selectedFeatureIds.Add(categoryFeatureId);
			selectedFeatureIds.Add(mainFeatures.BaseFeature);
			if (mainFeatures.TitleFeature > 0)
			{
				selectedFeatureIds.Add(mainFeatures.TitleFeature);
			}

			if (mainFeatures.SubTitleFeature > 0)
			{
				selectedFeatureIds.Add(mainFeatures.SubTitleFeature.Value);
			}

			if (mainFeatures.PrimaryImageFeature > 0)
			{
				selectedFeatureIds.Add(mainFeatures.PrimaryImageFeature);
			}

			// The ids are copied to a list first. The lazy Except below then enumerates that copy,
			// not the collection that the loop removes entries from.
			var currentFeatureIds = features.Select(f => f.FeatureId).ToList();
			var featuresToRemove = currentFeatureIds.Except(selectedFeatureIds);
			if (!featuresToRemove.Any())
			{
				return false;
			}

			foreach (var featureId in featuresToRemove)
			{
				// Except yields each id once, so only the first entry with a given id is removed.
				var feature = features.First(f => f.FeatureId == featureId);
				features.Remove(feature);
			}

			return true;
		}

		/// <summary>
		/// Gets the ordered feature ids of the base feature's SystemShared configuration once and
		/// uses them to give each feature its Order. The |= makes every feature update even after a
		/// change has been seen.
		/// </summary>
		private static bool updateFeatureConfigurations(ICache cache, int baseFeatureId, IEnumerable<Feature> features, IEnumerable<string> languages)
		{
			if (features == null || !features.Any())
			{
				return false;
			}

			var includeConfigFeatureIds = new List<int> { baseFeatureId };
			var includeChoicesEnum = new List<ConfigChoice> { Renraro.Model.ConfigChoice.SystemShared };

			var orderedFeatureIds = cache.Configs.GetAllFeaturesMatchingConfigChoices(includeConfigFeatureIds, includeChoicesEnum).Select(f => f.ID).ToList();
			var hasChanges = false;
			foreach (var feature in features)
			{
				hasChanges |= updateFeatureConfiguration(cache, feature, languages, orderedFeatureIds);
			}

			return hasChanges;
		}

		/// <summary>
		/// Overwrites the cached properties of the feature and then recomputes its sync token. A
		/// change is reported only when the token differs from the stored one, so unchanged data
		/// gives false even though every field was written again. A feature missing from the cache
		/// is left as it is.
		/// </summary>
		private static bool updateFeatureConfiguration(ICache cache, Feature feature, IEnumerable<string> languages, List<int> orderedFeatureIds)
		{
			var cFeature = cache.Features.GetByID(feature.FeatureId);
			if (cFeature == null)
			{
				return false;
			}

			feature.TechnicalName = cFeature.Name;
			feature.Type = getFeatureType(cFeature);
			feature.DisplayNames = null;
			feature.FeatureInfos = getFeatureInfos(cFeature, languages);
			feature.MultiValue = cFeature.MultiValues;
			feature.Localizable = cFeature.LocalizableValues;
			// The position comes from the configuration order, with -1 when the feature is absent.
			// Example: ordered [5, 8, 3] gives feature 8 the Order 1 and feature 7 the Order -1.
			feature.Order = orderedFeatureIds.IndexOf(cFeature.ID);

			var currentSyncToken = ContentStoreDataMapper.GetSyncToken(feature);
			if (currentSyncToken.Equals(feature.SyncToken))
			{
				return false;
			}

			feature.SyncToken = currentSyncToken;
			return true;
		}

		/// <summary>
		/// Matches the name of the cached data type to FeatureType without regard to case, and
		/// falls back to Unknown when no member matches.
		/// </summary>
		private static FeatureType getFeatureType(ICFeature cFeature)
		{
			var featureType = Enum.TryParse(cFeature.DataType.ToString(), true, out FeatureType type) ? type : FeatureType.Unknown;
			return featureType;
		}

		/// <summary>
		/// Builds one entry per language that has local info with a non-blank caption, and trims
		/// the caption, unit and abbreviation. Blank units and abbreviations become null. Example:
		/// caption " Width ", unit " mm", abbreviation "" gives Width, mm and null. Null or empty
		/// languages return an empty list, not null.
		/// </summary>
		internal static List<LocalizedFeatureInfo> getFeatureInfos(ICFeature cFeature, IEnumerable<string> languages)
		{
			var featureInfos = new List<LocalizedFeatureInfo>();
			if (languages == null || !languages.Any())
			{
				return featureInfos;
			}

			foreach (var language in languages)
			{
				var infoLocal = cFeature.InfoLocals[language];
				if (infoLocal == null)
				{
					continue;
				}

				var caption = string.IsNullOrWhiteSpace(infoLocal.Caption) ? null : infoLocal.Caption.Trim();
				if (string.IsNullOrWhiteSpace(caption))
				{
					continue;
				}

				var unit = string.IsNullOrWhiteSpace(infoLocal.Unit) ? null : infoLocal.Unit.Trim();
				var abbr = string.IsNullOrWhiteSpace(infoLocal.Abbr) ? null : infoLocal.Abbr.Trim();

				var linfo = new LocalizedFeatureInfo
				{
					Language = language,
					Caption = caption,
					Unit = unit,
					Abbreviation = abbr
				};
				featureInfos.Add(linfo);
			}

			return featureInfos;
		}
		#endregion
	}

	#endregion
}
