/*
 * A binary's length and its last-write and creation times.
 */
using System;

namespace Renraro.Assets.MediaService
{
    public interface IBinaryMetadata
    {
        long Length { get; }

        DateTime LastWriteTime { get; }

        DateTime CreationTime { get; }
    }
}
