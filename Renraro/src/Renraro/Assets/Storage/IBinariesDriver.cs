/*
 * Common contract for binary storage drivers, each of which reports its BinaryLocation. Data is
 * read either as an IBinaryStream or copied into a caller's stream, by version variant and blob
 * column; these default to the current version and the Bytes column. Saving reads from a stream.
 * It can optionally report progress through IBinaryProcessingStatus, take a checksum and join an
 * IDbTransaction.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Assets.Binaries;
using Renraro.Model;
using Renraro.Model.Binaries;
using Lorviro;

namespace Renraro.Assets.Storage
{
    public interface IBinariesDriver
    {
        BinaryLocation Location { get; }

        Task<string> GetVersion(CancellationToken cancellationToken = default);
        Task<IBinaryStream> GetBinaryStreamAsync(Guid binaryId, BinaryVariantState binVariant = BinaryVariantState.CurrentVersion, BlobColumn columnName = BlobColumn.Bytes, CancellationToken cancellationToken = default);
        Task GetBinaryDataStreamAsync(Stream toStream, Guid binaryId, BlobColumn columnName, BinaryVariantState binVariant = BinaryVariantState.CurrentVersion, IBinaryProcessingStatus status = null, IBinaryDataInfo binInfo = null, bool includeMetadata = true, CancellationToken cancellationToken = default);
        Task SaveBinaryDataAsync(Stream binaryData, IBinaryDataInfo binaryDataInfo, IBinaryProcessingStatus status = null, int? checksum = null, IDbTransaction trans = null, CancellationToken cancellationToken = default);



    }
}
