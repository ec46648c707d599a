/*
 * One cached rendition of a binary: its cache ID and file name, data type, and the original
 * image's width, height and DPI. IsCached, cached size and last-modified time are nullable, so
 * each may be unknown.
 */
using Renraro.Model.Binaries;
using Lorviro;
using System;

namespace Renraro.Assets.MediaService
{
    public interface IBinaryCacheFileNameInfo
    {
        string ID { get; }

        string FileName { get; set; }

        BinaryDataType DataType { get; set; }

        int OriginalImageWidth { get; set; }

        int OriginalImageHeight { get; set; }

        float OriginalImageDpi { get; set; }

        bool? IsCached { get; }

        long? CachedFileSize { get; set; }

        DateTime? CachedFileLastModified { get; set; }
    }
}
