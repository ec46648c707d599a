/*
 * Read-only view of a binary's properties as the storage service reports them: data type, sizes of
 * the original and both previews, image size and DPI, focus point, dates, metadata, extension,
 * checksum and file name. Unlike IBinaryDataInfo, it has no setters, icon sizes or location.
 */
using Renraro.Model.Binaries;
using Lorviro;
using System;

namespace Renraro.Assets.StorageService
{
    public interface IStorageServiceBinaryMetadata
    {
        Guid ID { get; }

        BinaryDataType DataType { get; }

        int DataTypeID { get; }

        int FileSize { get; }

        int LargePreviewFileSize { get; }

        int SmallPreviewFileSize { get; }

        int Width { get; }

        int Height { get; }

        float WidthDPI { get; }

        float HeightDPI { get; }

        int? FocusPointX { get; }

        int? FocusPointY { get; }

        DateTime ModifiedDate { get; }

        DateTime StoredDate { get; }

        DateTime? ExpiryDate { get; }

        string Metadata { get; }

        string UpdatingBy { get; }

        string FileExtension { get; }

        int Checksum { get; }

        string FileName { get; }
    }
}
