/*
 * Remote storage API for binaries that works in blocks. Data is read either by block number and
 * block size or as one stream. Saving is split into three steps: a Start call that returns a Guid,
 * Block calls that each take a Guid identifier and a block number, and an End call that takes that
 * identifier. Binaries can also be copied, deleted, described as strings and given new metadata. A
 * second set of methods does the same for cached renditions, keyed by media service ID and binary
 * cache ID.
 */
using System;
using System.IO;

namespace Renraro.Api 
{
    public interface IRenraroCloudStorageApi
    {
        string GetVersion();

        void WriteCacheLogData(Guid mediaServiceId, string logData);

        byte[] GetBinaryDataBlock(Guid binaryId, string blobColumnName, int blockNumber, int blockSize);

        Stream GetBinaryDataStream(Guid binaryId, string blobColumnName);

        Guid SaveBinaryDataStart(Guid binaryId, string binaryMetadata, int blockSize);

        void SaveBinaryDataBlock(Guid binaryId, Guid identifier, string blobColumnName, int blockNumber, byte[] blockData);

        void SaveBinaryDataEnd(Guid binaryId, Guid identifier);

        void CopyBinaryData(Guid sourceBinaryId, Guid targetBinaryId);

        void DeleteBinaryData(Guid binaryId);

        string GetBinaryInfo(Guid binaryId, Guid? identifier = null);

        string GetAllBinaryInfo(bool includeMetadata);


        void UpdateMetadata(Guid binaryId, string binaryMetadata);


        string GetBinaryCacheInfo(Guid binaryId, Guid mediaServiceId, string parameters);

        bool IsBinaryCached(Guid binaryId, Guid mediaServiceId, string binaryCacheId);

        /// <summary>
        /// Unlike the other cache calls, the binaryCacheId is optional here and defaults to null.
        /// </summary>
        void RemoveBinaryFromCache(Guid binaryId, Guid mediaServiceId, string binaryCacheId = null);

        byte[] GetCachedBinaryDataBlock(Guid binaryId, Guid mediaServiceId, string binaryCacheId, int blockNumber, int blockSize);

        Stream GetCachedBinaryDataStream(Guid binaryId, Guid mediaServiceId, string binaryCacheId);

        string GetCachedBinaryMetadata(Guid binaryId, Guid mediaServiceId, string binaryCacheId);

        Guid SaveCachedBinaryDataStart(Guid binaryId, Guid mediaServiceId, string binaryCacheId, int fileSize, int blockSize);

        void SaveCachedBinaryDataBlock(Guid binaryId, Guid mediaServiceId, string binaryCacheId, Guid identifier, int blockNumber, byte[] blockData);

        void SaveCachedBinaryDataEnd(Guid binaryId, Guid mediaServiceId, string binaryCacheId, Guid identifier);


    }
}
