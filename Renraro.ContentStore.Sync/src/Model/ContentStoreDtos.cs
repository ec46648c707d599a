using System;

namespace Renraro.ContentStore.Sync
{
    /// <summary>
    /// A category as the content store returns it: its store id and the product's category item id.
    /// </summary>
    public class GetCategory
    {
        public Guid Id { get; set; }
        public int CategoryId { get; set; }
    }

    /// <summary>
    /// An item's data as the content store refers to it: its store id and the product's item id.
    /// </summary>
    public class GetItemDataReference
    {
        public Guid Id { get; set; }
        public int ItemId { get; set; }
    }

    /// <summary>
    /// A file (binary) to put on a content store, identified by the product's binary id.
    /// </summary>
    public class ContentStoreFileMetadata
    {
        public ContentStoreFileMetadata(Guid fileId)
        {
            FileId = fileId;
        }

        public Guid FileId { get; set; }
        public string SyncToken { get; set; }
    }

    /// <summary>
    /// An item configuration as it is sent to a content store to create or replace one.
    /// </summary>
    public class ItemConfiguration
    {
    }
}

namespace Renraro.Model
{
    /// <summary>
    /// A file already on a content store: its id and the sync token of its last upload.
    /// </summary>
    public class FileMetadata
    {
        public Guid FileId { get; set; }
        public string SyncToken { get; set; }
    }
}
