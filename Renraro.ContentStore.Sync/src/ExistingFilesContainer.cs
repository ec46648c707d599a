/*
 * Holds known file metadata keyed by FileId and answers whether a content store file is already
 * present with the same sync token.
 */
using System;
using System.Collections.Generic;

using Renraro.Lib.Exceptions;
using Renraro.Model;

namespace Renraro.ContentStore.Sync
{
    internal class ExistingFilesContainer
    {
        private readonly Dictionary<Guid, FileMetadata> _files = new Dictionary<Guid, FileMetadata>();

        public ExistingFilesContainer(IEnumerable<FileMetadata> files)
        {
            ArgumentValidation.ThrowIfNull(files, nameof(files));

            foreach (var file in files)
            {
                // Add throws on a repeated FileId, so the input must hold each file only once.
                _files.Add(file.FileId, file);
            }
        }

        public int Count => _files.Count;

        public bool ContainsFileId(Guid fileId)
        {
            return _files.ContainsKey(fileId);
        }

        public bool ContainsMatching(ContentStoreFileMetadata contentStoreFile)
        {
            ArgumentValidation.ThrowIfNull(contentStoreFile, nameof(contentStoreFile));

            if (!_files.TryGetValue(contentStoreFile.FileId, out var foundfile))
            {
                return false;
            }

            // Plain ordinal comparison, so two null tokens count as a match but one null token
            // does not.
            return string.Equals(foundfile.SyncToken, contentStoreFile.SyncToken);
        }
    }
}
