/*
 * Persists an MSAL token cache to a single file in the user's roaming application data folder,
 * encrypted with DPAPI for the current Windows user. EnableSerialization hooks the two callbacks
 * into a cache. MSAL then calls the before-access callback to load the file and the after-access
 * callback to write it back when the cache has changed. One static lock guards the file within
 * this process.
 */
using Microsoft.Identity.Client;
using System;
using System.IO;
using System.Security.Cryptography;

namespace Renraro.Authentication
{
    internal class CacheService
    {
        private static readonly string CacheFolderPath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\Renraro\";
        private static readonly string CacheFilePath = $"{CacheFolderPath}tokencache.bin";
        private static readonly object FileLock = new object();

        private static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (FileLock)
            {
                bool exist = Directory.Exists(CacheFolderPath);
                if (!exist)
                    Directory.CreateDirectory(CacheFolderPath);

                // With no file yet, null is passed to DeserializeMsalV3; otherwise the bytes are
                // decrypted first, and unprotecting throws for a file that was protected under
                // another Windows user.
                args.TokenCache.DeserializeMsalV3(File.Exists(CacheFilePath)
                    ? ProtectedData.Unprotect(File.ReadAllBytes(CacheFilePath),
                                              null,
                                              DataProtectionScope.CurrentUser)
                    : null);
            }
        }

        private static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            // if the access operation resulted in a cache update
            if (args.HasStateChanged)
            {
                lock (FileLock)
                {
                    // reflect changes in the persistent store
                    File.WriteAllBytes(CacheFilePath,
                                       ProtectedData.Protect(args.TokenCache.SerializeMsalV3(),
                                                             null, 
                                                             DataProtectionScope.CurrentUser));
                }
            }
        }

        public static void EnableSerialization(ITokenCache tokenCache)
        {
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }
    }
}
