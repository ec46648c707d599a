using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Renraro.Security;

namespace Renraro.ContentStore.Sync
{
    /// <summary>
    /// Entry point for syncing a tenant's content stores and managing item configurations on them.
    /// </summary>
    public interface IContentStoreSyncHelper
    {
        /// <summary>
        /// Sync Content Stores for the tenant.
        /// </summary>
        /// <param name="tenantId">The tenant id</param>
        /// <param name="license">The license</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Number of synced contentstores</returns>
        Task<int> SyncContentStoresAsync(Guid tenantId, ILorviroLicense license, CancellationToken cancellationToken);

        /// <summary>
        /// Sync Content Stores for the tenant.
        /// </summary>
        /// <param name="tenantId">The tenant id</param>
        /// <param name="contentStoreIds">The content stores id</param>
        /// <param name="license">The license</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Number of synced contentstores</returns>
        Task<int> SyncContentStoresAsync(Guid tenantId, IEnumerable<Guid> contentStoreIds, ILorviroLicense license, CancellationToken cancellationToken);

        /// <summary>
        /// Creates an item configuration on the given content store and returns the new
        /// configuration's id.
        /// </summary>
        Task<Guid> CreateItemConfiguration(Guid contentStoreId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken);
        /// <summary>
        /// Replaces the item configuration identified by itemConfigurationId on the given store.
        /// </summary>
        Task UpdateItemConfiguration(Guid contentStoreId, Guid itemConfigurationId, ItemConfiguration itemConfiguration, CancellationToken cancellationToken);
    }
}
