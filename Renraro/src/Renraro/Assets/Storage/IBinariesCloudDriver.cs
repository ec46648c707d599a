/*
 * Adds cloud-only operations to IBinariesDriver, all asynchronous and cancellable. They list
 * stored binary IDs, check a binary's info against the cloud, and save data with both previews to
 * the cloud only. Others read a binary's storage metadata, update metadata, and copy or delete
 * binary data.
 */
using Renraro.Assets.Binaries;
using Renraro.Assets.StorageService;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Assets.Storage
{
    public interface IBinariesCloudDriver : IBinariesDriver
    {
        Task<IEnumerable<Guid>> GetExistingBinaryIds(CancellationToken cancellationToken);

        Task<bool> CheckIfBinaryIsTheSame(IBinaryDataInfo binaryData, CancellationToken cancellationToken);

        Task SaveBinaryToCloudOnly(IBinaryDataInfo binaryData, byte[] data, byte[] bytesPreviewLarge, byte[] bytesPreviewSmall, CancellationToken cancellationToken);

        Task<StorageServiceBinaryMetadata> GetBinaryInfo(Guid binaryId, CancellationToken cancellationToken);

        Task UpdateMetadata(Guid binaryId, string binaryMetadata, CancellationToken cancellationToken);

        Task CopyBinaryData(Guid sourceBinaryId, Guid targetBinaryId, CancellationToken cancellationToken);

        Task DeleteBinaryData(Guid binaryId, CancellationToken cancellationToken);
        
    }

}
