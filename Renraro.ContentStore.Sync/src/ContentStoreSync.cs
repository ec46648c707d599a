/*
 * Runs a content store sync for one database. It opens a session from the connection string,
 * refuses to run without a content store license, loads the content store credentials, and hands
 * them to ContentStoreSyncHelper. Failures of individual stores come back as a count rather than
 * as exceptions, and a nonzero count is raised at the end as TaskCompletedWithWarnings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Lorviro;
using Renraro.Data;
using Renraro.Logging;
using Renraro.Model;
using Renraro.Scheduling;
using Renraro.Security;

namespace Renraro.ContentStore.Sync
{
    public static class ContentStoreSync
    {
        /// <summary>
        /// A null contentStoreIds syncs every store; otherwise only the listed ones are synced. The
        /// session supplies both the license and the cached credentials, and the license supplies
        /// the tenant id, so the session must be created first.
        /// </summary>
        public static async Task DoSyncAsync(
            IEnumerable<Guid> contentStoreIds,
            IRenraroConnectionStringSettings connectionString,
            ILogger logger,
            CancellationToken cancellationToken = default)
        {
            logger.LogDebug($"Connecting to Database");
            var sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

            logger.LogDebug($"Validating license");
            var license = sesInfo.License;
            
            if (!LicenseValidator.IsContentStoreEnabled(license))
            {
                throw new ContentStoreLicenseException();
            }

            logger.LogDebug($"Validating content store credentials");
            var tenantId = license.ContentStoreTenantId.Value;
            var credentials = getContentStoreCredentials(sesInfo);
            
            logger.LogDebug($"Running sync");
            var syncer = new ContentStoreSyncHelper(sesInfo, credentials, logger);

            var errors = contentStoreIds == null 
                ? await syncer.SyncContentStoresAsync(tenantId, sesInfo.License, cancellationToken)
                : await syncer.SyncContentStoresAsync(tenantId, contentStoreIds, sesInfo.License, cancellationToken);

            if (errors > 0)
            {
                throw new TaskCompletedWithWarnings($"Failed to synchronize {errors} content stores.");
            }
        }

        /// <summary>
        /// Credentials come from the cached settings. A blank connection string is filled in on the
        /// same object from the "ContentStore" configuration entry. ConfigurationErrorsException is
        /// thrown if the settings are missing or no connection string is found either way.
        /// </summary>
        private static ContentStoreCredentials getContentStoreCredentials(ISesInfo sesInfo)
        {
            var credentials = sesInfo.Cache.Settings.Get<ContentStoreCredentials>();
            if (credentials == null)
            {
                throw new ConfigurationErrorsException("Content Store Credentials (ClientId and Secret) was not found.");
            }

            if (string.IsNullOrWhiteSpace(credentials.ConnectionString))
            {
                credentials.ConnectionString = ConfigurationUtils.TryGetConnectionString("ContentStore")?.ConnectionString;
            }

            if (string.IsNullOrWhiteSpace(credentials.ConnectionString))
            {
                throw new ConfigurationErrorsException("Content Store Connection String is invalid.");
            }

            return credentials;
        }
    }

}
