/*
 * Checks the lookup containers used when syncing with the content store. MissingFileNameContainer
 * is fed a hand-built table through a loader and must turn its rows into one file name per binary
 * id. The Existing* containers index fetched records so that later sync steps can test for a match
 * by id, sync token, category number or item number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Renraro.ContentStore.Sync;
using Renraro.Model;
using Xunit;

namespace Renraro.Tests
{
    public class ContentStoreSyncTests
    {
        /// <summary>
        /// Returns the prepared table whatever ids it is asked for, so the test exercises the
        /// container's own row handling.
        /// </summary>
        class Loader : IMissingFileNameBinaryIdLoader
        {
            public DataTable Table;
            public DataTable GetDataTableWithFileNames(List<Guid> binaryIds) => Table;
        }

        [Fact]
        public void Missing_file_names_fall_back_to_the_binary_id()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid();
            var t = new DataTable();
            t.Columns.Add("BinaryID", typeof(Guid));
            t.Columns.Add("FileName", typeof(string));
            t.Columns.Add("FileExtension", typeof(string));
            t.Rows.Add(a, "manual", "pdf");
            t.Rows.Add(a, "handbuch", "pdf");   // a second Specs row for the same binary
            t.Rows.Add(b, null, "png");
            t.Rows.Add(c, "readme", "");
            // A row without a binary id; the count of three below shows that it does not become an
            // entry.
            t.Rows.Add(DBNull.Value, "lost", "txt");

            var names = new MissingFileNameContainer(new Loader { Table = t }, new List<Guid> { a, b, c });

            Assert.True(names.TryGetValue(a, out var name));
            // The first row for a binary wins, and the later handbuch row does not replace it.
            Assert.Equal("manual.pdf", name);
            Assert.True(names.TryGetValue(b, out name));
            // With no file name, the binary id itself becomes the name, still followed by the
            // extension.
            Assert.Equal(b + ".png", name);
            Assert.True(names.TryGetValue(c, out name));
            // An empty extension adds no trailing dot.
            Assert.Equal("readme", name);
            Assert.Equal("Binaries: 3", names.ToString());
            // An empty id list yields an empty table, here even with a null constructor argument.
            Assert.Equal(0, new MissingFileNameBinaryIdLoader(null).GetDataTableWithFileNames(new List<Guid>()).Rows.Count);
        }

        [Fact]
        public void Existing_content_is_matched_by_id_and_sync_token()
        {
            Guid f = Guid.NewGuid(), g = Guid.NewGuid();
            var files = new ExistingFilesContainer(new[] { new FileMetadata { FileId = f, SyncToken = "t1" } });
            Assert.True(files.ContainsMatching(new ContentStoreFileMetadata(f) { SyncToken = "t1" }));
            Assert.False(files.ContainsMatching(new ContentStoreFileMetadata(f) { SyncToken = "t2" }));
            Assert.False(files.ContainsMatching(new ContentStoreFileMetadata(g) { SyncToken = "t1" }));

            var categories = new ExistingCategoriesContainer(new[] { new GetCategory { Id = g, CategoryId = 12 } });
            // Category number 99 is unknown and is dropped, so only the id for 12 comes back.
            Assert.Equal(new List<Guid> { g }, categories.ConvertCategoryIdsToIds(new[] { 99, 12 }));
            var items = new ExistingItemDataContainer(new[] { new GetItemDataReference { Id = f, ItemId = 3 } });
            Assert.True(items.TryGetValue(3, out var item) && item.Id == f);
            Assert.False(items.ContainsReferenceId(4));
        }
    }
}
